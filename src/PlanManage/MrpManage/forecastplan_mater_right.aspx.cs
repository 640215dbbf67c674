/*
 * Shows the material base records in a grid with a checkbox column and records the row the user
 * ticks. On each request the SQL commands are wired to one connection. BaseTable then fills the
 * DataSet, narrowed by a materID prefix from the query string when one is given. ShowAll filters
 * the rows through a DataView using the text the search dialog leaves in Session["EventArg"], and
 * it runs on first load or when Session["Event"] is "Search". Ticking a box posts back,
 * CheckBoxEventClick stores the row's number, name and category in Session["MrpChooseID"], and the
 * number is copied into txtStart.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Text;
	using brametra.CustomControl;
	
	/// <summary>
	/// forecastplan_mater_right 的摘要说明。
	/// 在单据的维护界面中，点开参照界面是它
	/// </summary>
	public class forecastplan_mater_right : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox txtCount;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// PrepareSqlOperation gives the select, insert, update and delete commands one connection
		/// and one adapter. Only the select command is given SQL on this page.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, including postbacks, because the command and connection
			// fields are created anew for each page instance and must be wired before BaseTable
			// can fill the DataSet.
			PrepareSqlOperation();

			// 在此处放置用户代码以初始化面页
			if(this.IsPostBack)
			{
                // Reads the ticked checkbox before any rebinding below, since ShowAll replaces the
                // grid's items and the posted state would be lost.
                CheckBoxEventClick();

                // Session["MrpChooseID"] stays set across requests, so once a row has been chosen
                // its material number, element 0, is written into txtStart on every later
                // postback.
                if (Session["MrpChooseID"] != null)
                    txtStart.Text = ((string[])Session["MrpChooseID"])[0].ToString();
			}
			
			if(!IsPostBack)
			{
				try
				{
					// On the first request the whole list is shown and any leftover "Search" flag
					// is dropped, so the block below does not bind the grid a second time.
					ShowAll();
					Session.Remove("Event");
				}
				catch(Exception ecp)
				{
					JSUtil.Alert(this, ecp.Message.ToString());
					return;
				}
			}

			// Postbacks rebind the grid only when the search dialog has set this flag. Removing it
			// afterwards keeps the next postback from rerunning the query.
			if (Session["Event"] != null && Session["Event"].Equals("Search"))
			{
				try
				{
					ShowAll();
					Session.Remove("Event");
				}
				catch(Exception ecp)
				{
					JSUtil.Alert(this, ecp.Message.ToString());
				}
			}
		}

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
			this.Init += new System.EventHandler(this.forecastplan_mater_right_Init);

		}
		
		/// <summary>
		/// 故名思议是预备操作可以看出我的心得。
		/// </summary>
		private void PrepareSqlOperation()
		{
			// The appSettings key BrametraSqlConnectionString supplies the connection. The adapter
			// opens and closes it itself during Fill.
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		#region "基本档案"

		protected void BaseTable()
		{
			theSqlSelectCommand.CommandText="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称, 物料档案_基本档案.物料规格, 物料档案_基本档案.物料序号, 物料档案_基本档案.缺省仓库, 物料档案_基本档案.物料分类 "+ 
				" FROM 物料档案_基本档案 " + "  " ;
			// Clearing first keeps @materID from being added twice if BaseTable runs again on the
			// same command.
			theSqlSelectCommand.Parameters.Clear();

			//按物料分类前缀过滤
			if(Request["materID"]!= null)
			{
				theSqlSelectCommand.CommandText += " WHERE 物料档案_基本档案.物料分类 like @materID" ;
				// The value is used as a prefix: materID=01 becomes the pattern 01%, which matches
				// categories such as 01 or 0102.
				theSqlSelectCommand.Parameters.Add("@materID", SqlDbType.NVarChar).Value = Request["materID"].ToString() + "%";
			}

			theSqlSelectCommand.CommandText += " ORDER BY 物料档案_基本档案.物料编号";

			try 
			{
				this.theSqlDataAdapter.Fill(this.theDataSet, "基本档案"); 
			}
			catch( Exception Exc )
			{
				// Wraps the failure, with the original exception text, into a new exception that
				// Page_Load shows through JSUtil.Alert.
				throw new Exception("[物料档案_基本档案]取数据不成功,请和系统管理员联系" + Exc.ToString());
			}
		}
		#endregion

		#region "显示记录"

		/// <summary>
		/// 显示物料基本档案记录
		/// </summary>
		private void ShowAll()
		{
			BaseTable();
			string search = null;
			// The same escaped text is tested against all six columns, each converted to a string,
			// with * wildcards on both sides, and the terms are joined with or. For EventArg abc
			// the first term is Convert(物料编号,'System.String') like '*abc*', and a row matches if
			// any column contains abc.
			if (Session["EventArg"]!=null)
			{
				//构造模糊查询条件
				search = "Convert(物料编号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				search = search + " or Convert(物料名称,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"; 
				search = search + " or Convert(物料规格,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"; ;
				search = search + " or Convert(物料序号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";;
				search = search + " or Convert(缺省仓库,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"; ;
				search = search + " or Convert(物料分类,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"; ;
				// EventArg is removed after use, so a later refresh without a new search shows the
				// unfiltered list.
				Session.Remove("EventArg");
			}
			else
			{
				search = null;
			}
			

			// A null filter makes the view show every row the query returned.
			DataView theDataView = new DataView(theDataSet.Tables["基本档案"],search,null,DataViewRowState.CurrentRows);

			DataGridPro1.DataSource = theDataView;
			DataGridPro1.DataBind();
			
			int Count = theDataView.Count;

			// Label1 is shown only when no row is left after filtering.
			if(Count > 0 )
			{
				txtCount.Text = Count.ToString() + "条";
				this.Label1.Visible = false;
			}
			else
			{
				txtCount.Text = "0条";
				this.Label1.Visible = true;
			}
		}
		#endregion

		/// <summary>
		/// 将选中行的物料编号、物料名称和物料分类存入Session["MrpChooseID"]。
		/// </summary>
		private void CheckBoxEventClick()
		{
			CheckBox theCheckBox;
			string[] str = new string[3];


			for (int rowIndex=0;rowIndex<DataGridPro1.theDataGrid.Items.Count;rowIndex++)
			{
				// Cell indexes follow the column order built in the Init handler: cell 0 holds the
				// template checkbox, 1 the material number, 2 the name and 5 the category.
				theCheckBox = (System.Web.UI.WebControls.CheckBox)((DataGridItem)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[0].Controls[0];
				if (theCheckBox.Checked)
				{
					str[0] = ((DataGridItem)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[1].Text ;
					str[1] = ((DataGridItem)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[2].Text ;
					str[2] = ((DataGridItem)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[5].Text ;

					// The box is cleared once read, so the row ticked last is the one that counts,
					// whatever its place in the grid.
					Session.Add("MrpChooseID",str);
					theCheckBox.Checked=false;
				}
			}
		}

		private void forecastplan_mater_right_Init(object sender, System.EventArgs e)
		{
			// Create a TemplateColumn and add it to the first position.
			TemplateColumn tc = new TemplateColumn();
			tc.HeaderText = "选择";
			tc.ItemTemplate = new TemplateCheckBox();
			// The checkbox column goes in at position 0 before the bound columns are appended, and
			// the cell indexes in CheckBoxEventClick rely on that. Building the columns during
			// Init on every request lets the grid restore its items from view state on postback.
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);

			// Explicitly declare the columns you wish to appear in the grid.


			string[] boundColumnName = {"物料编号","物料名称","物料规格","物料序号","物料分类","缺省仓库"};

			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;

			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;

			for (int columnIndex=0;columnIndex<=boundColumnName.GetUpperBound(0);columnIndex++ )
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = boundColumnName[columnIndex];				
				// Each DataField must be a column selected in BaseTable, or DataBind fails.
				bc.DataField = boundColumnName[columnIndex];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		private class TemplateCheckBox : System.Web.UI.ITemplate
		{
			/// <summary>
			/// Holds only the checkbox created by the latest InstantiateIn call. Rows are read
			/// through their grid cells instead.
			/// </summary>
			public CheckBox ckSet;
			
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				// AutoPostBack makes ticking a box submit the page at once, which is when
				// CheckBoxEventClick picks up the choice.
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);
			}
		}

		/// <summary>
		/// 转换为特殊字符串，并返回转换后的字符串。
		/// </summary>
		/// <param name="SpecialString">待转换值</param>
		/// <returns></returns>
		protected string FormatSpecialString(string SpecialString)
		{
			// Escapes text for a DataView LIKE pattern by putting special characters inside
			// brackets so they match literally: 5*2 becomes 5[*]2 and 50% becomes 50[%].
			StringBuilder sb = new StringBuilder();

			sb.Append(SpecialString);
			
			// 如果存在下面这两个转义序列的子字符串，则需要先进行转换。
			sb.Replace("]","?");
			sb.Replace("[","[[]");

			sb.Replace("~","[~]");
			sb.Replace("(","[(]");
			sb.Replace(")","[)]");
			sb.Replace("#","[#]");
			sb.Replace(@"\","[\\]");
			sb.Replace("/","[/]");
			sb.Replace("=","[=]");
			sb.Replace(">","[>]");
			sb.Replace("<","[<]");
			sb.Replace("+","[+]");
			sb.Replace("-","[-]");
			sb.Replace("*","[*]");
			sb.Replace("%","[%]");
			sb.Replace("&","[&]");
			sb.Replace("|","[|]");
			sb.Replace("^","[^]");
			// Doubling the single quote keeps it from closing the quoted pattern in
			// the filter.
			sb.Replace("'","''");
			sb.Replace("\"","[\"]");
			
			sb.Replace("\\n","[\\n]");
			sb.Replace("\\t","[\\t]");
			sb.Replace("\\r","[\\r]");

			return sb.ToString();
		}
	}
}
