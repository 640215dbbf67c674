/*
 * Lists the rows of table 物料档案_物料单位 in a DataGridPro grid, with the columns, sort order and query
 * mode all driven by session keys. On a first request the Init handler seeds the field lists into
 * session and builds one bound column per shown field, then Page_Load binds every row. On
 * postbacks Page_Load reads the one-shot Session["Event"] command and runs a show-all, search,
 * filter, print or export, clearing the command afterwards. When the grid selection changes, the
 * key-column values are stored in Session["DataGridSelection"] and the top frame's form is
 * submitted. All queries share the single connection field, which each query method opens and
 * closes itself.
 */
namespace brametra.BaseInfo.Productinfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		itemunit_main 的摘要说明。
	/// </summary>
	public class itemunit_main : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance, opened and closed within each query method rather than
		/// held open between them.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// The grid is bound to a live reader, so the caller's connection must stay open until
		/// DataBind returns. Only after that may the caller close the reader.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			this.DataGridPro1.DataSource  = dreader;
			this.DataGridPro1.DataBind();
		}

		/// <summary>
		/// With the seeded fields {"物料单位","备注"} and no order field, the query becomes "select
		/// 物料单位,备注 from 物料档案_物料单位".
		/// </summary>
		private void ShowAll()
		{
			string[] arrFields ;
			int i;
			System.Data.SqlClient.SqlCommand cmd    = new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader dr     ;  

			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			arrFields = (string[]) Session["ShowFields"];
			cmd.CommandText	= "select "+arrFields[0];
			// GetUpperBound(0) is Length-1, so this appends fields 1 through n-1 after the first,
			// each preceded by a comma.
			for (i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				cmd.CommandText += ","+arrFields[i];
			}
			cmd.CommandText	+= " from 物料档案_物料单位";

			if (Session["OrderField"] != null)
			{
				// The order text comes from session and is appended exactly as stored.
				cmd.CommandText			+= " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();			
			cmd.Connection	= sqlConnection1;
			dr				= cmd.ExecuteReader();
			this.ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Finds rows where the search term appears as a substring in any shown column.
		/// </summary>
		private void ShowSearchResult()
		{
			string[] arrFields ;
			int i;
			System.Data.SqlClient.SqlCommand cmd= new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader dr;  

			cmd.Connection	= sqlConnection1;

			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			arrFields = (string[]) Session["ShowFields"];
			cmd.CommandText	= "select "+arrFields[0];
			for (i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				cmd.CommandText += ","+arrFields[i];
			}
			cmd.CommandText	+= " from 物料档案_物料单位 ";
			
			// Each column gets its own LIKE clause, joined by "or". For the two seeded fields and
			// the term "kg", a row matches if either column contains "kg".
			cmd.CommandText	+= "where "+arrFields[0]+" like '%'+@EventArg+'%' ";
			for (i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				cmd.CommandText += "or "+arrFields[i]+" like '%'+@EventArg+'%' ";
			}
			// All the LIKE clauses share this one parameter, so the term is bound once.
			// Session["EventArg"] must be set before this runs.
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg",Session["EventArg"].ToString()));

			if (Session["OrderField"] != null)
			{
				cmd.CommandText			+= " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			dr				= cmd.ExecuteReader() ;
			this.ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			string[] arrFields ;
			int i;
			System.Data.SqlClient.SqlCommand cmd= new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader dr;  

			cmd.Connection	= sqlConnection1;

			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			arrFields = (string[]) Session["ShowFields"];
			cmd.CommandText	= "select "+arrFields[0];
			for (i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				cmd.CommandText += ","+arrFields[i];
			}
			cmd.CommandText	+= " from 物料档案_物料单位 ";
			
			// The where clause text comes from DBUtil.ParameterizeFilter, which receives both the
			// session filter text and the command.
			cmd.CommandText	+= "where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd);

			if (Session["OrderField"] != null)
			{
				cmd.CommandText			+= " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			// Only execution is guarded. On failure the connection is closed before the alert, and
			// the grid is left unbound for this request.
			try
			{
				dr	= cmd.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			this.ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}		

		private void Output()
		{
			// Copies the grid's current contents into a DataTable and puts it in session under
			// dtOutputSrc, so the export page opened below can read it.
			DataTable dt = this.DataGridPro1.GenSourceTable();
			dt.TableName = "物料档案_物料单位";
			Session["dtOutputSrc"] = dt;
			
			string sScript = "<script language=javascript>";

			sScript += "window.showModalDialog(\""+"/brametra/CommonPage/Frame.aspx?"
				+ "sTitle="+Server.UrlEncode("数据输出")
				+ "&"
				+ "sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript += "</script>";
			// Writes the script straight into the response stream, which opens Frame.aspx hosting
			// Output.aspx in a modal dialog.
			Response.Write(sScript);
		}

		/// <summary>
		/// Builds client-side column settings for each visible grid column, then calls the client
		/// Print function.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string sScript = "<script language=javascript>";
			DataGridColumn dgc;
			string[] temp = new String[theDataGrid.Columns.Count];
			int j = 0;
			for (int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dgc=theDataGrid.Columns[i];
				if (dgc.Visible)
				{
					temp[j++] = "\"<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			// temp is sized for all columns, but j counts only the visible ones, so only the first
			// j entries are joined. For three columns with the middle one hidden, j is 2 and
			// SetColWidth becomes the first and third col strings joined by "+".
			string strAll = String.Join("+",temp,0,j);
			sScript += "SetColWidth=" + strAll + ";\n";
			
			sScript += "title1=\"物料档案_物料单位\";\n";			
					
			sScript += "Print(\"物料档案_物料单位\");";
			sScript += "</script>";			
			// The "_print" key registers the script once per request, and it runs when the page
			// loads in the browser.
			this.RegisterStartupScript("_print",sScript);
		}

		/// <summary>
		/// Joins the key-column text of the selected rows with commas. For example, rows keyed "kg"
		/// and "箱" give "kg,箱". An empty selection removes the session entry instead. Either way,
		/// the top frame's form is submitted so it sees the current selection.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid ,bool[] arr_bSelection ,int iMouseClickedRowIndex)
		{
			int index;
			string sKey;
			index = DataGridPro1.GetFirstSelectedItemIndex();
			if (index == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemunit_top");
				return;
			}
			// The position of the KeyField column among the grid columns, looked up by
			// UIUtil.GetIndex.
			int iKeyIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			sKey = ((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[iKeyIndex].Text;
			index = DataGridPro1.GetNextSelectedItemIndex();
			while (index != -1)
			{
				sKey += ","+((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[iKeyIndex].Text;
				index = DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection",sKey);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemunit_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a non-empty session uid are redirected to the login page.
			if ( (Session["uid"] == null) || (Session["uid"].ToString().Equals("")) )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Delegates do not survive across requests, so the selection handler is attached on
			// every load, postbacks included.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (! IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,47);
				this.ShowAll();
			}
			else
			{
				// Each case clears the event, so later postbacks, such as a selection change, do
				// not repeat the action.
				if (Session["Event"] != null)
				{
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
							this.ShowAll();
							Session["Event"]=null;
							break;

						case "Search":
							this.ShowSearchResult();
							Session["Event"] = null;
							break;

						case "Filter":
							this.ShowFilterResult();
							Session["Event"] = null;
							break;

						case "Print":
							Session["Event"] = null;
							this.Print(DataGridPro1.theDataGrid);
							break;
					    
						case "Output":
							this.Output();
							Session["Event"] = null;
							break;
					}
				}
			}
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that itemunit_main_Init is attached
			// before the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "itemunit_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.itemunit_main_Init);

		}

		/// <summary>
		/// On a first request it resets the page's session settings. On every request it rebuilds
		/// the grid columns, because columns added in code must be added again each time.
		/// </summary>
		private void itemunit_main_Init(object sender, System.EventArgs e)
		{

			if (! IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				// The first field doubles as the key field, and NoOrderFields starts as an empty
				// string.
				string[] Fields = {"物料单位","备注"};
				Session.Add("AllFields",Fields);
				Session.Add("ShowFields",Fields);
				Session.Add("KeyField",Fields[0]);
				Session.Add("NoOrderFields","");
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			
			string[] arrFields;
			BoundColumn dlc;
			// On postbacks this relies on ShowFields still being held in session from the first
			// request.
			arrFields = (string[])Session["ShowFields"];
			for (int i=0;i<=arrFields.GetUpperBound(0);i++)
			{
				dlc = new BoundColumn();
				dlc.HeaderText = arrFields[i];
				dlc.DataField  = arrFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(dlc);
			}			
		}
	}
}
