/*
 * Lists materials whose 计划方法 is MPS, optionally limited to one category prefix, in a grid with a
 * tick box per row, and lets the user pick a start and an end code. Ticking a box posts back at
 * once: CheckBoxEventClick puts the ticked row's code in Session materID, and Page_Load moves it
 * into txtStart or txtEnd and saves both in Session ChooseID so a fresh load restores them. Search
 * text left in Session by the search dialog is applied as a row filter over the fetched rows. The
 * grid columns are added in Init, before any of this runs.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Text;


namespace brametra.PlanManage.MpsManage
{
	public class mpsmanage_mater_right : System.Web.UI.Page
	{
		#region 控件变量
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox txtCount;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion
		#region 变量、对象聚集
		/// <summary>
		/// The command objects share one connection, wired up in PrepareSqlOperation, which must
		/// run before BaseTable fills the dataset.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new DataSet();
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
			if(IsPostBack)
			{
				CheckBoxEventClick();

				if(Session["materID"] != null)
				{
					// Picks alternate between the two boxes: a first pick fills start, a second
					// fills end, and a third clears both and fills start again. Picking A, B, then
					// C gives start A and end B, then start C with end empty.
					if((txtStart.Text.Trim() != "") && (txtEnd.Text.Trim() != ""))
					{
						txtStart.Text="";
						txtEnd.Text="";
					}

					if(txtStart.Text.Trim() == "")
					{
						txtStart.Text = Session["materID"].ToString();
					}
					else
					{
						txtEnd.Text = Session["materID"].ToString();
					}
					Session.Remove("materID");
					
					string[] strChooseID = new string[2];
					strChooseID[0] = txtStart.Text;
					strChooseID[1] = txtEnd.Text;

					// Saved so that a later first-time load, which has no posted box values, can
					// refill both boxes.
					Session.Add("ChooseID", strChooseID);
				}
			}
			
			if(!IsPostBack)
			{
				try{
					if(Session["ChooseID"] != null)
					{
						txtStart.Text = ((string[])Session["ChooseID"])[0];
						txtEnd.Text = ((string[])Session["ChooseID"])[1];
					}
					ShowAll();
					
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this, ee.Message.ToString());
					return;
				}
			}
		
			// Results are refreshed on a postback only while Session Event still holds "Search";
			// the search text itself is read and removed in ShowAll.
			if(IsPostBack && Session["Event"] != null && Session["Event"].Equals("Search"))
			{
				try{
					ShowAll();
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this, ee.Message.ToString());
					return;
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
			this.Init += new System.EventHandler(this.mpsmanage_mater_right_Init);
		}
		#endregion
		#region 成员函数
		private void PrepareSqlOperation() 
		{
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		//Procedure BaseTable
		//创建结果表theDataSet.Tables["基本档案"]
		protected void BaseTable()
		{
			// When the request carries materID, only categories that start with that value are
			// kept, and the value is passed as a parameter: materID "01" matches "01", "0102" and
			// so on. Any fill error is replaced by a fixed message that Page_Load shows as an
			// alert.
			theSqlSelectCommand.CommandText="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称, 物料档案_基本档案.物料规格, 物料档案_基本档案.物料序号, 物料档案_基本档案.缺省仓库, 物料档案_基本档案.物料分类  FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON  物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 = 'MPS') ";
			theSqlSelectCommand.Parameters.Clear();
    
			if(Request["materID"]!= null)
			{
				theSqlSelectCommand.CommandText +=" AND 物料档案_基本档案.物料分类 like @materID + '%'" ;
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Request["materID"].ToString()));
			}
			theSqlSelectCommand.CommandText +=" ORDER BY 物料档案_基本档案.物料编号";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基本档案");
			}
			catch
			{
				throw new Exception("[物料档案_基本档案]取数据不成功,请和系统管理员联系");
			}            
		}

		//Procedure ShowAll
		//按搜索条件显示theDataSet.Tables["基本档案"]中的记录
		private void ShowAll()
		{
			// Search text, if any, is escaped and matched as a substring against five columns
			// converted to text. It is removed from Session once used, so a later request shows
			// all rows again; a null filter keeps every current row.
			BaseTable();
			
			string findTheseStates = null;

			if(Session["EventArg"] != null)
			{
				findTheseStates =  "Convert(物料编号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"+
								  " or Convert(物料名称,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"+
								  " or Convert(物料规格,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"+
								  " or Convert(物料序号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'"+
								  " or Convert(缺省仓库,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				Session.Remove("EventArg");
			}
			else
			{
				findTheseStates = null;
			}
			
			
			DataView dvTemp = new DataView(theDataSet.Tables["基本档案"], findTheseStates, null, DataViewRowState.CurrentRows);
			DataGridPro1.DataSource = dvTemp;
			DataGridPro1.DataBind();
			int nNum = dvTemp.Count;
			if(nNum <= 0)
			{
				txtCount.Text = "0条";
				Label1.Visible = true;
			}
			else
			{
				
				
				txtCount.Text = nNum.ToString()+"条";
				Label1.Visible = false;
			}
							
		}

		private void CheckBoxEventClick()
		{
			CheckBox theCheckBox;
			string aID;
			// Each ticked row is unticked and its code written to Session materID; when several
			// are ticked, the later row overwrites the earlier. Cell 1 holds 物料编号 because Init
			// puts the tick-box column at index 0.
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				theCheckBox = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];			
				if(theCheckBox.Checked)
				{
					aID = DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
					theCheckBox.Checked = false;
					Session.Add("materID",aID);			
				}
			}
		}
		#endregion

		private void mpsmanage_mater_right_Init(object sender, System.EventArgs e)
		{
			TemplateColumn theTemplate =new TemplateColumn();
			theTemplate.HeaderText = "选择";
			theTemplate.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(0,theTemplate);

			string [] strCaption = new string[5];
			
			strCaption[0] = "物料编号";
			strCaption[1] = "物料名称";
			strCaption[2] = "物料规格";
			strCaption[3] = "物料序号";
			strCaption[4] = "缺省仓库";
			
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;

			// Each caption is also the DataField, so it must match a column name selected in
			// BaseTable.
			for( int i = 0; i <= strCaption.GetUpperBound(0); i++)
			{
				BoundColumn theColumn = new BoundColumn();
				theColumn.HeaderText = strCaption[i];
				theColumn.DataField = strCaption[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}
		}
		private class TemplateCheckBox: ITemplate
		{
			//Defines the check box
			public CheckBox ckSet;
	        
			public void InstantiateIn(Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				// AutoPostBack makes a tick submit the form straight away, which is how
				// CheckBoxEventClick sees the pick.
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);
			}
		}

		private void Label1_DataBinding(object sender, System.EventArgs e)
		{

		}
		
		/// <summary>
		/// Escapes text for a DataView LIKE pattern: characters with a meaning in filter
		/// expressions are wrapped in brackets, and single quotes are doubled so they cannot close
		/// the quoted pattern. For example, "a*b'c" becomes "a[*]b''c".
		/// </summary>
		protected string FormatSpecialString(string SpecialString)
		{
			StringBuilder sb = new StringBuilder();
			//填入搜索语句
			sb.Append(SpecialString);
			// Runs before '[' is bracketed, so the ']' characters that the later replacements
			// insert are not rewritten.
			sb.Replace("]","?");
			
			//将过滤表达式里面特殊字符进行处理
			sb.Replace("[","[[]");
			// '[' is handled first so the brackets added by the following replacements are not
			// escaped a second time.
			sb.Replace("~","[~]");
			sb.Replace("(","[(]");
			sb.Replace(")","[)]");
			sb.Replace("#","[#]");
			sb.Replace("\\","[\\]");			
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
			sb.Replace("'","''");
			sb.Replace("\"","[\"]");
			sb.Replace("\\n","[\\n]");
			sb.Replace("\\t","[\\t]");
			sb.Replace("\\r","[\\r]");

			return sb.ToString();

		}
	}
}
