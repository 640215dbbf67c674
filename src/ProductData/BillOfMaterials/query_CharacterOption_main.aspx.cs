/*
 * Lists the material records of one classification in a data grid, with the columns, key, sort
 * order and search text all taken from session values. Init runs first and adds one bound column
 * per entry in Session["ShowFields"], seeding four fields on the first request. Page_Load sends
 * users without a uid to the login page. On a first request that carries an ID it stores the ID as
 * DefineID and shows all rows. On postbacks it runs the query named by Session["Event"]. Selecting
 * grid rows stores their key-column texts in Session["DataGridSelection"] and submits the top
 * frame's form.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Mail;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// query_CharacterOption_main 的摘要说明。
	/// </summary>
	public class query_CharacterOption_main : System.Web.UI.Page
	{
		/// <summary>
		/// 通过Session("ShowFiles")和Session("DefineID")两Session值显示DataGrid
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// All three query methods share this connection, and each opens and closes it around a
		/// single reader.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// The grid binds straight to the open reader, so callers close the reader and the
		/// connection only after DataBind returns.
		/// </summary>
		void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			// Without ShowFields there is no select list, so the user sees an alert and no query
			// runs.
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arrShowField;
			int i;
			arrShowField=(string[])Session["ShowFields"];
			System.Data.SqlClient.SqlCommand SqlCmd=new SqlCommand();
			// The select list follows ShowFields order: {"A","B"} gives "select A,B". The array
			// needs at least one element.
			SqlCmd.CommandText="select "+arrShowField[0];
			for (i=1;i<=arrShowField.GetUpperBound(0);i++)
				SqlCmd.CommandText=SqlCmd.CommandText+","+arrShowField[i];
			// Rows are limited to the classification in DefineID plus three fixed flag values.
			SqlCmd.CommandText=SqlCmd.CommandText+" from  物料档案_基本档案  where 物料分类=@DefineID  and  库存='S' and  控制='C' and  购制='M'";
			// DefineID must be in session, because calling ToString on a missing entry throws.
			SqlCmd.Parameters.Add(new SqlParameter("@DefineID",Session["DefineID"].ToString()));
			
			// OrderField is appended as text, so it must hold column names the table accepts.
			if (Session["OrderField"]!=null)
				SqlCmd.CommandText=SqlCmd.CommandText+" order by "+Session["OrderField"].ToString();
			
			sqlConnection1.Open();
			SqlCmd.Connection=sqlConnection1;
			System.Data.SqlClient.SqlDataReader dreader=SqlCmd.ExecuteReader();

			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand SqlCmd=new SqlCommand();
			SqlCmd.Connection=sqlConnection1;

			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arrShowField;
			arrShowField=(string[])Session["ShowFields"];
			SqlCmd.CommandText="select "+arrShowField[0];
			int i=1;
			for (;i<=arrShowField.GetUpperBound(0);i++)
				SqlCmd.CommandText=SqlCmd.CommandText+","+arrShowField[i];

			SqlCmd.CommandText=SqlCmd.CommandText+" from 物料档案_基本档案 where 物料分类=@DefineID  and  库存='S' and  控制='C' and  购制='M'";
			SqlCmd.Parameters.Add(new SqlParameter("@DefineID",Session["DefineID"].ToString()));

			// Every shown field gets its own LIKE test against the search text, joined by "or".
			// With fields A and B this gives "and ( A like ... or B like ... )".
			SqlCmd.CommandText=SqlCmd.CommandText+"and ( "+arrShowField[0] +" like '%'+@EventArg+'%' ";
			for (i=1;i<=arrShowField.GetUpperBound(0);i++)
				SqlCmd.CommandText=SqlCmd.CommandText+"or "+arrShowField[i] +" like '%'+@EventArg+'%' ";
			SqlCmd.CommandText=SqlCmd.CommandText+")";
			// A single @EventArg parameter serves every LIKE clause.
			SqlCmd.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));

			if (Session["OrderField"]!=null)
				SqlCmd.CommandText=SqlCmd.CommandText+" order by "+Session["OrderField"].ToString();

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=SqlCmd.ExecuteReader();

			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			System.Data.SqlClient.SqlCommand SqlCmd=new SqlCommand();
			SqlCmd.Connection=sqlConnection1;

			string[] arrShowField;
			arrShowField=(string[])Session["ShowFields"];
			SqlCmd.CommandText="select "+arrShowField[0];
			for (int i=1;i<=arrShowField.GetUpperBound(0);i++)
				SqlCmd.CommandText=SqlCmd.CommandText+","+arrShowField[i];

			SqlCmd.CommandText=SqlCmd.CommandText+" from 物料档案_基本档案 where 物料分类=@DefineID  and  库存='S' and  控制='C' and  购制='M'";
			SqlCmd.Parameters.Add(new SqlParameter("@DefineID",Session["DefineID"].ToString()));
			System.Data.SqlClient.SqlDataReader dreader;
			try
			{
				// DBUtil.ParameterizeFilter turns the filter text into a clause and may add
				// parameters to SqlCmd. Any failure in building or executing the query lands in
				// the catch below.
				SqlCmd.CommandText=SqlCmd.CommandText+"and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),SqlCmd)+")";

				if (Session["OrderField"]!=null)
					SqlCmd.CommandText=SqlCmd.CommandText+" order by "+Session["OrderField"].ToString();
			
				sqlConnection1.Open();
				dreader=SqlCmd.ExecuteReader();
			}
			catch
			{
				// On failure the connection is closed and an alert is shown, and the grid is left
				// unbound.
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With no rows selected, the stored selection is removed, and the top frame's form is
			// still submitted so it can react.
			if (DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].query_CharacterOption_top");
			}
			else
			{
				string[] Arr1;
				Arr1=new string[DataGridPro1.SelectedItemCount];
				int i,j,k;
				// Finds the grid column whose name matches KeyField. Its cell text is what gets
				// stored for each selected row.
				i=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
				// The first selected row comes from GetFirstSelectedItemIndex and the rest from
				// repeated GetNextSelectedItemIndex calls, so Arr1 gets exactly SelectedItemCount
				// entries.
				j=DataGridPro1.GetFirstSelectedItemIndex();
				Arr1[0]=DataGridPro1.theDataGrid.Items[j].Cells[i].Text;
				for (j=1;j<=Arr1.GetUpperBound(0);j++)
				{
					k=DataGridPro1.GetNextSelectedItemIndex();
					Arr1[j]=DataGridPro1.theDataGrid.Items[k].Cells[i].Text;
				}	
				Session.Add("DataGridSelection",Arr1);	
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].query_CharacterOption_top");
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The handler is attached on every request, postbacks included, so selection events
			// are handled each time.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,356);
				if (Request.QueryString["query_CharacterOptionID"]!=null)
				{
					// A request that carries an ID sets the tree-click flag, submits the top
					// frame, stores the ID as DefineID and then loads all matching rows.
					Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].query_CharacterOption_top");
	
					Session.Add("DefineID",Request.QueryString["query_CharacterOptionID"].ToString());
					ShowAll();
				}	
			}
			else
			{
				// Each handled event is reset to null so a later postback does not run it again.
				// An unrecognised value is left in place.
				if (Session["Event"]!=null)
				{
					//代码为：ShowAll,Search,Filter
					switch (Session["Event"].ToString())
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
					}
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
			this.Init += new System.EventHandler(this.query_CharacterOption_main_Init);

		}
		#endregion

		/// <summary>
		/// Init runs before Page_Load, so the grid columns exist before any query binds data to
		/// them.
		/// </summary>
		private void query_CharacterOption_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn col1;

			if (!IsPostBack)
			{
				// A first request clears the previous selection and field settings before seeding
				// the defaults.
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				Session.Remove("DefineID");

				string[] arr1;
				arr1=new string[4];
				arr1[0]="物料编号";
				arr1[1]="物料名称";
				arr1[2]="物料规格";
				arr1[3]="物料序号";
				Session.Add("AllFields",arr1);

				// AllFields and ShowFields start as the same array, and the first field becomes
				// the key used by the selection handler.
				Session.Add("ShowFields",arr1);
				Session.Add("KeyField",arr1[0]);

				Session.Add("NoOrderFields","");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}			
			
			string[] arrShowField;
			arrShowField=(string[])Session["ShowFields"];

			// The null check leaves the grid without columns when ShowFields is absent on a
			// postback.
			for (int i=0;arrShowField!=null && i<=arrShowField.GetUpperBound(0);i++)
			{
				// Each column's header and data field are both set to the field name, so the field
				// names must match the columns the query returns.
				col1=new BoundColumn();
				col1.HeaderText=arrShowField[i];
				col1.DataField=arrShowField[i];
				DataGridPro1.theDataGrid.Columns.Add(col1);
			}
		}



	}
}
