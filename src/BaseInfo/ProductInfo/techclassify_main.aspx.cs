/*
 * Lists rows of 工艺路线_工艺分类 in a DataGridPro and carries out toolbar actions passed through the
 * session. Init seeds the session's field settings on the first request and, on every request,
 * adds one bound column per ShowFields entry. Load shows all rows on the first request; on
 * postback it dispatches on Session Event to show all, search, filter, print or output. The three
 * query builders select ShowFields in order and append OrderField when it is set. Selection
 * changes store the chosen key values in DataGridSelection and submit the top frame's form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.Productinfo
{
	/// <summary>
	/// Summary description for techclassify_main.
	/// </summary>
	public class techclassify_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The grid binds straight to an open reader, so DataBind has to finish before the
			// caller closes the reader and the connection.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();

			//Show All
			if (Session["ShowFields"] == null)
				JSUtil.Alert(this,"显示字段为空！");
			else
			{
				string[] ShowFields = (string[])Session["ShowFields"];
				// ShowFields[0] must exist; GetUpperBound(0) is the last index, so the three
				// default fields give select 分类编号,分类名称,备注.
				SQLCommand.CommandText="select " + ShowFields[0];
				for(int i=1; i<=ShowFields.GetUpperBound(0); i++)
				{
					SQLCommand.CommandText += "," + ShowFields[i];
				}
				SQLCommand.CommandText += " from 工艺路线_工艺分类";
				// OrderField is removed on the first request and not set anywhere in this page, so
				// rows are ordered only once something else stores it in the session.
				if (Session["OrderField"]!=null)
					SQLCommand.CommandText += " order by " + Session["OrderField"].ToString();
				sqlConnection1.Open();
				SQLCommand.Connection = sqlConnection1;
				System.Data.SqlClient.SqlDataReader theReader = SQLCommand.ExecuteReader();
				
				ShowDataGrid (theReader);
				theReader.Close();
				sqlConnection1.Close();
			}
		}

		//search
		private void ShowSearchResult()
		{
			//Get Search String
			System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();
			SQLCommand.Connection = sqlConnection1;

			//Build Query String
			if (Session["ShowFields"] == null)
				JSUtil.Alert(this,"显示字段为空！");
			else
			{
				string[] ShowFields = (string[])Session["ShowFields"];
				SQLCommand.CommandText = "select " + ShowFields[0];
				for(int i=1; i<=ShowFields.GetUpperBound(0); i++)
				{
					SQLCommand.CommandText += "," + ShowFields[i];
				}
				SQLCommand.CommandText += " from 工艺路线_工艺分类 ";
				// Every shown field is tested with like against the single @EventArg parameter
				// wrapped in %, joined by or, e.g. where 分类编号 like '%' + @EventArg + '%' or 分类名称
				// like …; one match in any column keeps the row.
				SQLCommand.CommandText += "where " + 
					ShowFields[0] + " like '%' + @EventArg + '%' ";
				for(int i=1; i<=ShowFields.GetUpperBound(0); i++)
				{
					SQLCommand.CommandText += "or " + 
						ShowFields[i] + " like '%' + @EventArg + '%' ";
				}
				// Session EventArg must be set whenever Event is Search, because ToString is
				// called on it directly.
				SQLCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", Session["EventArg"].ToString()));
				if (Session["OrderField"] != null)
					SQLCommand.CommandText += " order by " + Session["OrderField"].ToString();
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader theReader = SQLCommand.ExecuteReader();

				ShowDataGrid (theReader);
				theReader.Close();
				sqlConnection1.Close();
			}
		}

		//filter
		private void ShowFilterResult()
		{
			//Get Filters
			System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();
			SQLCommand.Connection = sqlConnection1;

			//Build Query String
			if (Session["ShowFields"] == null)
				JSUtil.Alert(this,"显示字段为空！");
			else
			{
				string[] ShowFields = (string[])Session["ShowFields"];
				SQLCommand.CommandText = "select " + ShowFields[0];
				for(int i=1; i<=ShowFields.GetUpperBound(0); i++)
				{
					SQLCommand.CommandText += "," + ShowFields[i];
				}

				SQLCommand.CommandText += " from 工艺路线_工艺分类 ";
				// The clause saved by the filter dialog is passed to ParameterizeFilter together
				// with the command, and the returned text follows where.
				SQLCommand.CommandText += "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),SQLCommand);
				if (Session["OrderField"] != null)
					SQLCommand.CommandText += " order by " + Session["OrderField"].ToString();
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader theReader;
				try 
				{
					// Only execution is guarded; for a bad clause the message is shown, the
					// connection is closed and the grid is not rebound.
					theReader = SQLCommand.ExecuteReader();
				} 
				catch 
				{
					JSUtil.Alert (this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}

				ShowDataGrid (theReader);
				theReader.Close();
				sqlConnection1.Close();
			}
		}

		private void Output()
		{
			// The table from GenSourceTable is handed over through Session dtOutputSrc to the
			// output page that the script below opens in a modal dialog.
			System.Data.DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName="工艺路线_工艺分类";
			Session["dtOutputSrc"] = dt;
			string scripts = "<script language=javascript>";
			scripts += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + 
				Server.UrlEncode("数据输出") + 
				"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			scripts += "</script>";
			Response.Write (scripts);
		}

		private void Print(DataGrid theDataGrid)
		{
			string scripts = "<script language=javascript>";

			DataGridColumn col;
			string[] cols = new string[theDataGrid.Columns.Count];

			int j = 0;
			for(int i=0; i<theDataGrid.Columns.Count; i++)
			{
				col = theDataGrid.Columns[i];
				if (col.Visible)
				{
					cols[j++] = "\"<col colKey='" + col.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			// cols is sized for every column, but only visible ones are filled; j counts them and
			// Join uses just the first j. For example, three columns with one hidden give two
			// quoted pieces joined by a JavaScript +.
			string colString = string.Join("+", cols, 0, j);
			
			// These lines assign the client-side SetColWidth and title1 values and then call Print
			// with the table name.
			scripts += "SetColWidth=" + colString + ";\n";
			scripts += "title1=\"工艺路线_工艺分类\";\n";
			scripts += "Print(\"工艺路线_工艺分类\");";
			scripts += "</script>";
			this.RegisterStartupScript("_print", scripts);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string KeyWords;
			// A result of -1 means no row is selected; the stored selection is removed and the top
			// frame's form is still submitted, so it sees the empty state.
			int nIndex = DataGridPro1.GetFirstSelectedItemIndex ();

			if (nIndex == -1)
			{
				Session.Remove("DataGridSelection");
				//Submit the form
				JSUtil.SubmitForm (this, "parent.frames[\"frame_top\"].techclassify_top");
				return;
			}

			//Find the keyWords Position
			int keyWordsPos;
			// The key column is found by its header, KeyField (分类编号 by default). Its cell text
			// from every selected row is joined by commas, e.g. keys 01 and 03 give 01,03;
			// GetNextSelectedItemIndex returns -1 when no rows remain.
			keyWordsPos = UIUtil.GetIndex (DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());

			KeyWords = DataGridPro1.theDataGrid.Items[nIndex].Cells[keyWordsPos].Text;
			nIndex = DataGridPro1.GetNextSelectedItemIndex ();
			while (nIndex != -1)
			{
				KeyWords += "," + DataGridPro1.theDataGrid.Items[nIndex].Cells[keyWordsPos].Text;
				nIndex = DataGridPro1.GetNextSelectedItemIndex ();
			}

			Session.Add("DataGridSelection",KeyWords);
			//Submit the form
			JSUtil.SubmitForm (this, "parent.frames[\"frame_top\"].techclassify_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Session maintainence
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Attached on every request, since event handlers are not kept across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (DataGridPro1_OnSelectionChanged);
			
			if (!IsPostBack)
			{
				//Initialize DataGridColumn Width
				UIUtil.ResetDataGridColumnWidth (DataGridPro1,364);
				ShowAll();
			}
			else
			{
				// Post Back from the Toolbar
				if (Session["Event"] != null)
				{
					// Each case clears Event so a later postback, such as a grid selection, does
					// not repeat the action; Print clears it before printing. Unknown values are
					// left in place.
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();
							Session["Event"] = null;
							break;
						case "Search":
							ShowSearchResult();
							Session["Event"] = null;
							break;
						case "Filter":
							ShowFilterResult();
							Session["Event"] = null;
							break;
						case "Print":
							Session["Event"] = null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"] = null;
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
			this.ID = "techclassify_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.techclassify_main_Init);

		}
		#endregion

		private void techclassify_main_Init(object sender, EventArgs e)
		{
			// On the first request, every session key this page uses is reset and then seeded: all
			// three fields are shown, 分类编号 is the key, and NoOrderFields is empty.
			if (!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				string[] allFields = {"分类编号", "分类名称", "备注"};
				Session.Add("AllFields", allFields);
				Session.Add("ShowFields", allFields);
				Session.Add("KeyField", allFields[0]);
				Session.Add("NoOrderFields", "");
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// Runs on postbacks too, rebuilding the same columns from the session's ShowFields so
			// the grid's saved column state matches them.
			string[] ShowFields = (string[])Session["ShowFields"];
			for(int i=0; i<=ShowFields.GetUpperBound(0); i++)
			{
				BoundColumn mybc = new BoundColumn();
				// Update Header
				mybc.HeaderText = ShowFields[i];
				// Update DataBind Field
				mybc.DataField = ShowFields[i];
				//Add into the related columns
				DataGridPro1.theDataGrid.Columns.Add(mybc);
			}
		}
	}
}
