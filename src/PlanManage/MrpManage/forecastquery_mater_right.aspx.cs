/*
 * Lets the user pick a start and an end material code from a grid of basic material records,
 * either by ticking a row's checkbox or through grid selection. The pair is kept in session key
 * "forecastquery_ChooseID" for the forecast query page to read. Each pick fills the start box
 * first, then the end box, and a third pick clears both and starts over. The grid lists every
 * record, or only those whose classification starts with the "materID" request value. On a
 * postback while the session search flag is "Search", the list is also filtered by the search text
 * the search dialog left in session, and that text is consumed once read.
 */
namespace brametra.PlanManage.MrpManage
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.SessionState;
    using brametra;
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;

    /// <summary>
    /// forecastquery_mater_right 的摘要说明。
    /// </summary>
    public class forecastquery_mater_right : System.Web.UI.Page
    {
        /// <summary>
        /// PrepareSqlOperation wires the connection, commands and adapter together on every request
        /// before any query runs; only the select command is given SQL in this page.
        /// </summary>
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        protected System.Data.DataSet theDataSet = new DataSet();
        protected System.Web.UI.WebControls.TextBox txtStart;
        protected System.Web.UI.WebControls.TextBox txtEnd;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.TextBox txtCount;
        protected System.Web.UI.WebControls.Label Label1;
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
	
			// The order matters here: the ticked row's code must reach the session before the
			// start/end rotation below reads it.
			if(Page.IsPostBack)
			{
				CheckBoxEventClick();	
				if(Session["forecastquery_materID"]!=null)
				{
					// Both boxes already filled means a finished range, so the new pick begins a
					// fresh one; for example, start "A", end "B" and a pick of "C" gives start
					// "C", end "".
					if(txtStart.Text.Trim()!="" && txtEnd.Text.Trim()!="")
					{
						txtStart.Text=""; 
						txtEnd.Text="";						
					}
					
					if(txtStart.Text.Trim()=="")
					{
						txtStart.Text=Session["forecastquery_materID"].ToString(); 
					}
					else
					{
						txtEnd.Text=Session["forecastquery_materID"].ToString(); 
					}			
					// The code is removed once consumed, so a later postback with no ticked box
					// does not apply it again.
					Session.Remove("forecastquery_materID");
					Session.Add("forecastquery_ChooseID", new String[]{txtStart.Text,txtEnd.Text});
				}
			}

			// The saved pair overrides whatever the boxes posted back, so the boxes always show
			// the last stored range across requests.
			if(Session["forecastquery_ChooseID"]!=null)
			{
				txtStart.Text=((String[])Session["forecastquery_ChooseID"])[0].ToString();
				txtEnd.Text=((String[])Session["forecastquery_ChooseID"])[1].ToString();
			}
	
			// The first request binds the list; if BaseTable throws on a failed load, the message
			// is shown as a browser alert and loading stops.
			if(!Page.IsPostBack)
			{
				try
				{
					ShowAll();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, ex.Message.ToString());
					return;
				}
			}

			// The search flag is not removed here, so every postback rebinds the grid while it
			// stays set.
			if(Page.IsPostBack && Session["forecastqueryEvent"]!=null && Session["forecastqueryEvent"].Equals("Search"))
			{
				try
				{					
					ShowAll();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, ex.Message.ToString());
					return;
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
			this.Init+=new System.EventHandler(forecastquery_mater_right_Init);
		}
		#endregion

		/// <summary>
		/// Applies the same start/end rotation as Page_Load, but takes the code from the first cell
		/// of the last selected grid row and stores the pair directly.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is dropped and the boxes are left as
			// they are.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				return;
			}

			int iSelectedRowIndex=0;
			iSelectedRowIndex=DataGridPro1.GetLastSelectedItemIndex();

			string s=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[0]);
			if(txtStart.Text.Trim()!="" && txtEnd.Text.Trim()!="")
			{
				txtStart.Text=""; 
				txtEnd.Text="";						
			}

			if(txtStart.Text.Trim()=="")
			{
				txtStart.Text=s; 
			}
			else
			{
				txtEnd.Text=s; 
			}
			Session.Add("forecastquery_ChooseID", new String[]{txtStart.Text,txtEnd.Text});
		}

		/// <summary>
		/// This must run before BaseTable, because Fill relies on the connection string and the
		/// select command set here.
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		/// <summary>
		/// When the request carries "materID", a parameterized prefix match on the classification
		/// is appended, so "01" matches "01", "0105" and so on. Any Fill failure is replaced by a
		/// generic exception, which callers turn into an alert.
		/// </summary>
		protected void BaseTable()
		{
			this.theSqlSelectCommand.Parameters.Clear();
			this.theSqlSelectCommand.CommandText="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称, 物料档案_基本档案.物料规格, 物料档案_基本档案.物料序号, 物料档案_基本档案.缺省仓库, 物料档案_基本档案.物料分类  FROM 物料档案_基本档案   ";
			if(Request["materID"]!=null)
			{
				this.theSqlSelectCommand.CommandText+=" Where 物料档案_基本档案.物料分类 like @materID";
				this.theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Request["materID"].ToString()+"%"));
			}
			this.theSqlSelectCommand.CommandText+=" ORDER BY 物料档案_基本档案.物料编号";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基本档案");
			}
			catch
			{
				throw new Exception("[物料档案_基本档案]取数据不成功,请和系统管理员联系");
			}
		}

		/// <summary>
		/// Loads the table, builds an optional row filter from the search text, binds the grid and
		/// shows the row count.
		/// </summary>
		private void ShowAll()
		{
			BaseTable();

			string Filtercons=null;
			if(Session["forecastqueryEventArg"]!=null)
			{
				// Each column is converted to string so LIKE also works on non-text columns, and
				// the text is wrapped in '*' wildcards for a contains match; for example, "12"
				// matches "A120".
				Filtercons="Convert(物料编号,'System.String') like '*" + FormatSpecialString(Session["forecastqueryEventArg"].ToString().Trim()) + "*'";
				Filtercons+=" or Convert(物料名称,'System.String') like '*" + FormatSpecialString(Session["forecastqueryEventArg"].ToString().Trim()) + "*'";
				Filtercons+=" or Convert(物料规格,'System.String') like '*" + FormatSpecialString(Session["forecastqueryEventArg"].ToString().Trim()) + "*'";
				Filtercons+=" or Convert(物料序号,'System.String') like '*" + FormatSpecialString(Session["forecastqueryEventArg"].ToString().Trim()) + "*'";
				Filtercons+=" or Convert(缺省仓库,'System.String') like '*" + FormatSpecialString(Session["forecastqueryEventArg"].ToString().Trim()) + "*'";
				// The search text is used only once, so the next rebind without a new search shows
				// all rows.
				Session.Remove("forecastqueryEventArg");
			}
			else
			{
				Filtercons=null;
			}
				
			// A null filter keeps every current row.
			DataView MyDataView=new DataView(theDataSet.Tables["基本档案"],Filtercons,null,DataViewRowState.CurrentRows);
			DataGridPro1.DataSource=MyDataView;
			DataGridPro1.DataBind();										
			
			int theCount=MyDataView.Count;
			if(theCount>0)
			{
				txtCount.Text=theCount.ToString()+"条";
				Label1.Visible=false;
			}
			else
			{
				txtCount.Text="0条";
				// Label1 is shown only when the filtered view is empty.
				Label1.Visible=true;
			}
		}

		/// <summary>
		/// A checked row's code goes to the session key and its box is cleared, so the row ticked
		/// last is the one that counts, whatever its place in the grid.
		/// </summary>
		private void CheckBoxEventClick()
		{
			CheckBox theCheckBox;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Column 0 is the checkbox template inserted in Init, and column 1 is the first
				// bound column, the material code.
				theCheckBox=(CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
				if(theCheckBox.Checked)
				{
					string strID=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text;
					// Session.Add replaces an existing value, so if several boxes are checked in
					// one postback, the one lowest in grid order wins.
					Session.Add("forecastquery_materID",strID);
					// The box is unticked so it does not stay checked on the next render.
					theCheckBox.Checked=false;
				}
			}
		}

		/// <summary>
		/// Escapes search text for a DataColumn LIKE expression by wrapping special characters in
		/// brackets and doubling single quotes so the quoted literal stays closed; for example,
		/// "a*b" becomes "a[*]b".
		/// </summary>
		protected string FormatSpecialString(String SpecialString)
		{
			StringBuilder s=new StringBuilder();
			s.Append(SpecialString);
			// ']' is handled first, before any brackets are added, so the closing brackets
			// inserted by later replacements are not themselves turned into '?'.
			s.Replace("]","?");
			s.Replace("[","[[]");
			s.Replace("~","[~]");
			s.Replace("(","[(]");
			s.Replace(")","[)]");
			s.Replace("#","[#]");
			s.Replace("\\","[\\]");
			s.Replace("/","[/]");
			s.Replace("=","[=]");
			s.Replace(">","[>]");
			s.Replace("<","[<]");
			s.Replace("+","[+]");
			s.Replace("-","[-]");
			s.Replace("*","[*]");
			s.Replace("%","[%]");
			s.Replace("&","[&]");
			s.Replace("|","[|]");
			s.Replace("^","[^]");
			s.Replace("'","''");
			s.Replace("\"","[\"]");
			s.Replace("\\n","[\\n]");
			s.Replace("\\t","[\\t]");
			s.Replace("\\r","[\\r]");
			return s.ToString();
		}

		class TemplateCheckBox:ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container) 
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";				
				// AutoPostBack makes each tick post back at once, and CheckBoxEventClick picks it
				// up in Page_Load.
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}

		/// <summary>
		/// Columns are rebuilt on every request during Init, so the checkbox column is in place
		/// before its postback data is read.
		/// </summary>
		private void forecastquery_mater_right_Init(object sender,System.EventArgs e)
		{
	
			TemplateColumn mytemplate=new TemplateColumn();	
			mytemplate.HeaderText="选择";
			mytemplate.ItemTemplate=new TemplateCheckBox();
			// It is inserted at index 0 so the checkbox sits before the five bound columns added
			// below.
			this.DataGridPro1.theDataGrid.Columns.AddAt(0,mytemplate);

			string[] strField={"物料编号","物料名称","物料规格","物料序号","缺省仓库"};
			// The grid's own selection is turned off, leaving the checkbox column as the way to
			// pick a row.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=DataGridPro.GridAlign.Bottom;
			for(int i=0;i<=strField.GetUpperBound(0);i++)
			{
				BoundColumn mybound=new BoundColumn();
				mybound.HeaderText=strField[i];
				mybound.DataField=strField[i];
				this.DataGridPro1.theDataGrid.Columns.Add(mybound);
			}
		}
	}


}
