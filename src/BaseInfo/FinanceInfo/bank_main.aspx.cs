/*
 * Lists rows of the bank-account table in a DataGridPro grid and acts on the dialogs through
 * Session. On the first request, bank_main_Init seeds AllFields, ShowFields, KeyField and
 * NoOrderFields. On every request, bank_main_Init adds one bound column per ShowFields entry. On
 * postback, Page_Load reads Session["Event"] (ShowAll, Search, Filter, Print or Output), runs the
 * matching query or action, and clears the event so it fires once. ShowFields picks the columns,
 * OrderField the sort, and EventArg the search text or filter clause. Selected rows are stored as
 * key-column values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Bank_main 的摘要说明。
	/// </summary>
	public class bank_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Each Show method opens and closes this connection around its own query.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#region DataGrid相关

		/// <summary>
		/// Binds straight to the open reader, so callers keep the connection open until DataBind
		/// returns and close the reader afterwards.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			this.DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();
		}


		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"] == null) || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

		#region DataGridPro相关事件
			//为DataGridSelectionChanged事件添加事件处理
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//为ItemDataBound事件添加事件处理
			this.DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
		#endregion

			if(!IsPostBack)
			{
				// On the first request only, column widths are reset and then every row is shown.
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,31);
				ShowAll();
			}
			else//IsPostBack
			{
				if(Session["Event"]!=null)
				{
					// Each handled event is set to null so a later postback does not repeat it.
					// Print clears the event before printing and Output after; unknown values stay
					// in Session.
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
							//输出当前视图的数据
							this.Output();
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
			this.Load+=new System.EventHandler(this.Page_Load);
			this.Init+=new System.EventHandler(this.bank_main_Init);
		}
		#endregion

		/// <summary>
		/// ShowFields {银行编号, 开户银行} gives "select 银行编号,开户银行 from 基础信息_开户银行". Without ShowFields, the
		/// text of message 1514 is shown and nothing is bound.
		/// </summary>
		private void ShowAll()
		{
			string[] arrSelectedFields;

			SqlCommand dcmd=new SqlCommand();


			if ( Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
            arrSelectedFields = ((string[])Session["ShowFields"]); 

			dcmd.CommandText="select "+arrSelectedFields[0];
            // GetUpperBound(0) is the last index, so this loop adds fields 1 through n-1 after the
            // first.
            for (int i = 1; i <= arrSelectedFields.GetUpperBound(0); i++)
            {
                dcmd.CommandText += "," + arrSelectedFields[i];
            }
			dcmd.CommandText+=" from 基础信息_开户银行";

			// The query is sorted only when the setup dialog saved an OrderField.
			if (Session["OrderField"]!=null)
			{
			    dcmd.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			dcmd.Connection=sqlConnection1;
			SqlDataReader dreader=dcmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();

			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand dcmd=new SqlCommand();
			dcmd.Connection=sqlConnection1;

			if ( Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
            string[] arrSelectedFields = ((string[])Session["ShowFields"]);

            dcmd.CommandText = "select " + arrSelectedFields[0];
            for (int i = 1; i <= arrSelectedFields.GetUpperBound(0); i++)
            {
                dcmd.CommandText += "," + arrSelectedFields[i];
            }
			dcmd.CommandText+=" from 基础信息_开户银行 ";
			dcmd.CommandText+="where "+(string)arrSelectedFields[0]+" like '%'+@EventArg+'%' ";
			for (int i=1;i<=arrSelectedFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText+="or "+(string)arrSelectedFields[i]+" like '%'+@EventArg+'%' ";
			}
			// The search text is passed as a parameter. EventArg must have been set by the search
			// dialog, or ToString throws.
			dcmd.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			if (Session["OrderField"]!=null)
			{
				dcmd.CommandText+=" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader=dcmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlCommand dcmd=new SqlCommand();
			dcmd.Connection=sqlConnection1;
			if ( Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
            string[] arrSelectedFields = ((string[])Session["ShowFields"]);
			dcmd.CommandText="select "+arrSelectedFields[0];
			for (int i=1;i<=arrSelectedFields.GetUpperBound(0);i++)
			{
                dcmd.CommandText += "," + arrSelectedFields[i];
            }
			dcmd.CommandText+=" from 基础信息_开户银行 ";

            // EventArg holds the filter dialog's clause, which is appended as it stands.
            dcmd.CommandText +=  "where " + Session["EventArg"].ToString(); ;
			
            if (Session["OrderField"]!=null)
			{
				dcmd.CommandText+=" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				// A clause that fails to run shows the text of message 1515, and the grid is not
				// rebound.
				dreader=dcmd.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1515));
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Copies the grid's data with GenSourceTable and puts the copy in Session["dtOutputSrc"].
		/// It then writes a script that opens Output.aspx inside a modal Frame.aspx dialog.
		/// </summary>
		private void Output()
		{
			//得到当前数据表的副本
			System.Data.DataTable dtOutput = this.DataGridPro1.GenSourceTable();
			dtOutput.TableName = "基础信息_开户银行";
			//拷贝用以输出
			Session["dtOutputSrc"]=dtOutput;

			string jsScript = @"<script language=javascript>";
            jsScript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			jsScript+="</script>";

			Response.Write(jsScript);

		}

		/// <summary>
		/// Emits a startup script that sets SetColWidth and title1 and then calls Print. With
		/// visible columns A and B, SetColWidth is "&lt;col colKey='A' .../&gt;"+"&lt;col
		/// colKey='B' .../&gt;".
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string jsPrintSetup = "<script language=javascript>";
   
			System.Web.UI.WebControls.DataGridColumn   dgc; 

			//控件名称
			string[]   ColNames=new string[theDataGrid.Columns.Count] ;
			//中间变量,存储ColNames的索引
			int ColCounter=0;
			for(int i=0; i<theDataGrid.Columns.Count; i++) 
			{ 

				dgc=theDataGrid.Columns[i]; 
       
				if(dgc.Visible)
					ColNames[ColCounter++]="\"<col colKey='" +dgc.HeaderText +"' colWidth='100' colSelect='block'/>\"";            
            
			}

			string sTempForPrint=String.Join("+",ColNames,0,ColCounter);

			jsPrintSetup=jsPrintSetup+"SetColWidth="+sTempForPrint+";\n";

			jsPrintSetup=jsPrintSetup+"title1=\"基础信息_开户银行\";\n";

			jsPrintSetup=jsPrintSetup+"Print(\"基础信息_开户银行\");";

			jsPrintSetup=jsPrintSetup+"</script>";

			RegisterStartupScript("_print",jsPrintSetup);
		}
		/// <summary>
		/// With no selection, the stored selection is removed and the top frame is resubmitted.
		/// Otherwise, the rows are walked with GetFirstSelectedItemIndex and
		/// GetNextSelectedItemIndex, collecting one key-cell text per selected row.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//此select是必需的
			if (this.DataGridPro1.SelectedItemCount==0)
			{	
				//if no item is selected we need to remove the user selection in Session, and return
				Session.Remove("DataGridSelection");
				//部门主页的top刷新
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bank_top");
				return;
			}

			string[] strArr=new string[DataGridPro1.SelectedItemCount];
			int index;
			// The key column is found by its header, so KeyField must stay shown; the setup dialog
			// refuses to save without it.
			int keyIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());

			index=this.DataGridPro1.GetFirstSelectedItemIndex();
			strArr[0]=((TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[keyIndex].Text;
			for (int i=1;i<=strArr.GetUpperBound(0);i++)
			{
				index=this.DataGridPro1.GetNextSelectedItemIndex();
				strArr[i]=((TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[keyIndex].Text;
			}
			// Kept in Session so the top frame, submitted next, can read the selection.
			Session.Add("DataGridSelection",strArr);//must be a variable saved session. due the the hover problem

			//部门主页的top刷新
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bank_top");

		}

		/// <summary>
		/// The first request clears this page's Session keys so settings left from another list do
		/// not apply. An empty NoOrderFields lets every field be sorted.
		/// </summary>
		private void bank_main_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

                string[] arrFields = new string[] { "银行编号", "开户银行", "银行帐号", "开关" };
				Session.Add("AllFields",arrFields);
				Session.Add("ShowFields",arrFields);
				// The first field, 银行编号, is the key used to identify selected rows.
				Session.Add("KeyField",arrFields[0]);
				Session.Add("NoOrderFields","");
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full ;
			}

			// Runs on every request because dynamically added columns must be rebuilt each time to
			// match the grid's saved state.
			string[] arrSelectedFields=(string[])Session["ShowFields"];

			//动态添加cloumn
			for(int i=0;arrSelectedFields!=null && i<=arrSelectedFields.GetUpperBound(0);i++)
			{
				//动态量必须在这里实例化。
				System.Web.UI.WebControls.BoundColumn boundcol=new System.Web.UI.WebControls.BoundColumn ();

				// Header and data field are both the column name, which is how KeyField finds its
				// column by header.
				boundcol.HeaderText=(string)arrSelectedFields[i];
				boundcol.DataField=(string)arrSelectedFields[i];
				
				this.DataGridPro1.theDataGrid.Columns.Add(boundcol);
			}
		}	
		/// <summary>
		/// Cells whose text is "true" or "false" in any case are shown as a disabled checkbox,
		/// checked for true.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			foreach(System.Web.UI.WebControls.TableCell tc in ((TableRow)e.Item).Cells)
			{
				if(tc.Text.ToLower()=="true")
				{
					tc.Text= "<INPUT  type=\"checkbox\" disabled CHECKED>";
				}
				if(tc.Text.ToLower()=="false")
				{
					tc.Text= "<INPUT type =\"checkbox\"  disabled>";
				}

			}
		}
	}
}
