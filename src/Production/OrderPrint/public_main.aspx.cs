/*
 * Shows the materials of the category chosen in the tree as a grid with a checkbox column, and
 * hands a chosen material back to the dialog that opened it. public_main_Init resets the shared
 * session keys on first load and builds the grid columns from Session["ShowFields"] on every
 * request. Page_Load then either loads the category given by the publicID query value or, on
 * postback, runs the action named in Session["Event"] (ShowAll, Search or Filter), which the top
 * and search frames put there, and then clears it. Ticking a row stores its code in
 * Session["BomID"] and resubmits the page, after which the page sets window.returnValue and closes
 * the parent window.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for public_main.
	/// </summary>
	public class public_main : System.Web.UI.Page
	{

		#region 构造函数

		/// <summary>
		/// One connection serves all the query methods; each opens it before reading and closes it
		/// afterwards.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region 公有控件

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion

		#region 显示DataGrid的方法

		/// <summary>
		/// 显示DataGrid
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The reader is bound directly, so it must still be open here; callers close it only
			// after DataBind returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// 显示所有记录
		/// </summary>
		private void ShowAll()
		{
			SqlCommand sqlCommand = new SqlCommand();
			
			//检查字段控制
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			
			// Only the first field is prefixed with the first table's name; the others go in as
			// given, so each must name a column that is unambiguous across the two joined tables.
			string[] strAllFields = (string[])Session["ShowFields"];

			sqlCommand.CommandText = "select 物料档案_基本档案."+strAllFields[0];
			// GetUpperBound(0) is the last index, so the loop appends fields 1 through n-1 after
			// commas; four fields give "select T.f0,f1,f2,f3".
			for(int i=1;i<=strAllFields.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText = sqlCommand.CommandText+","+strAllFields[i];
			}
			// Keeps rows of the chosen category joined on the material code, plus constant filters
			// on three further columns.
			sqlCommand.CommandText = sqlCommand.CommandText + " from  物料档案_基本档案,物料档案_控制档案  where 物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";
			// Session["PublicID"] must already be set, which Page_Load does from the tree's query
			// value; the category is passed as a parameter.
			sqlCommand.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));

			//添加排序字段
			if(Session["OrderField"]!=null)
			{
				// When no sort field is in session, no order by clause is added.
				sqlCommand.CommandText = sqlCommand.CommandText + " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			sqlCommand.Connection = sqlConnection1;

			SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
			ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			
			sqlConnection1.Close();
		}


		/// <summary>
		/// 查询结果
		/// </summary>
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection1;

			//检查字段控制
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			SqlDataReader sqlDataReader;

			string[] strAllFields = (string[])Session["ShowFields"];

			// Builds the same base query as ShowAll, then adds an OR group that matches the search
			// text anywhere in any shown field.
			sqlCommand.CommandText = "select 物料档案_基本档案."+strAllFields[0];
			for(int i=1;i<=strAllFields.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText = sqlCommand.CommandText+","+strAllFields[i];
			}
			sqlCommand.CommandText = sqlCommand.CommandText + " from 物料档案_基本档案,物料档案_控制档案  where 物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and 购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";
			sqlCommand.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));

			//用or连接所有的Field
			sqlCommand.CommandText+="and ( "+strAllFields[0]+" like '%'+@EventArg+'%' ";
			// With fields a and b, the clause becomes "( a like '%'+@EventArg+'%' or b like
			// '%'+@EventArg+'%' )", so a row matches when any field contains the text.
			for(int i=1;i<=strAllFields.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText+="or "+strAllFields[i]+" like '%'+@EventArg+'%' ";
			}
			sqlCommand.CommandText+=")";
			// One parameter holds the trimmed text that the search frame stored, and every LIKE in
			// the group reuses it.
			sqlCommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));

			//添加排序字段
			if(Session["OrderField"]!=null)
			{
				sqlCommand.CommandText = sqlCommand.CommandText + " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			sqlDataReader = sqlCommand.ExecuteReader();
			ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// 筛选字符串
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection1;

			//检查字段控制
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			SqlDataReader sqlDataReader;

			string[] strAllFields = (string[])Session["ShowFields"];

			sqlCommand.CommandText = "select 物料档案_基本档案."+strAllFields[0];
			for(int i=1;i<=strAllFields.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText = sqlCommand.CommandText+","+strAllFields[i];
			}
			sqlCommand.CommandText = sqlCommand.CommandText + " from 物料档案_基本档案,物料档案_控制档案 where 物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";
			sqlCommand.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			sqlCommand.CommandText = sqlCommand.CommandText+"and "+Session["EventArg"].ToString();	//添加筛选条件

			//添加排序字段
			if(Session["OrderField"]!=null)
			{
				sqlCommand.CommandText = sqlCommand.CommandText + " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			// A condition the server cannot run shows up when the query executes; the catch shows
			// an alert and returns without binding the grid.
			try
			{
				sqlDataReader = sqlCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			
			ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			sqlConnection1.Close();
		}




		#endregion		
		
		#region 附加CheckBox控件的事件
		
		/// <summary>
		/// 附加CheckBox控件的事件
		/// </summary>
		private void AttatchCheckBoxEvent()
		{	
			// Runs on every load, because handlers added in code are not kept between requests. It
			// hooks each row's checkbox, the first control in cell 0, which TemplateCheckBox
			// creates.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
                CheckBox checkBox=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
                checkBox.CheckedChanged+=new EventHandler(Check_Clicked);
			}					
		}
		
		/// <summary>
		/// 选择事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Check_Clicked(object sender,System.EventArgs e)
		{
			// The checkbox's parent is the table cell, and that cell's parent is the grid row.
			// Cell 1 holds the first bound field, because the checkbox column sits at index 0.
			CheckBox cb=(CheckBox)sender;
            DataGridItem item=(DataGridItem)(cb.Parent.Parent);
           
			Session.Add("BomID",item.Cells[1].Text);
			
			// The resubmit lets Page_Load see BomID and close the window.
			JSUtil.SubmitForm(this,"public_main");
		}
		
		#endregion		
		
		#region 事件处理方法

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Handlers must be attached here, because checkbox change events are raised after
			// Load.
			AttatchCheckBoxEvent();

			// Once a material is chosen, the page returns "SubmitForm" to the opener, closes the
			// parent window and skips the rest of the load.
			if(Session["BomID"]!=null)
			{
				string strScript = "";
				strScript += "window.returnValue='SubmitForm';\n";
                strScript += "window.parent.close()";		
				JSUtil.ExecuteStartup(this,strScript);
				return;
			}
			
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,356);
				
				//点击树结点触发
				if(Request.QueryString["publicID"]!=null)
				{
                    // TreeClick tells public_top to enable its search and filter buttons;
                    // resubmitting that frame lets it see the flag.
                    Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].public_top");
					
					// Stored before ShowAll, because the query reads the category from session.
					Session.Add("PublicID",Request.QueryString["publicID"].ToString());
					
					ShowAll();
				}
			}
			else
			{
				// Each handled event is cleared after it runs, so a later postback such as a
				// checkbox click does not repeat it; names other than these three stay in session.
				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
						{	
							ShowAll();
							
							Session["Event"] = null;

							break;
						}
						case "Search":
						{
							ShowSearchResult();
							
							Session["Event"] = null;

							break;
						}
						case "Filter":
						{
							ShowFilterResult();
							
							Session["Event"] = null;

							break;
						}
					}
				}
			}
		}
		#endregion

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
			this.Init += new System.EventHandler(this.public_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs at Init, before Load, so the columns exist on every request. On first load it also
		/// clears the session keys these pages share and installs the default field list.
		/// </summary>
		private void public_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("PublicID");
				
				#region Field

				// The first field is also the key field, and it is the value the checkbox handler
				// reads from cell 1.
				string[] strFields = {"物料编号","物料名称","物料规格","物料序号"};

				Session.Add("AllFields",strFields);
				Session.Add("ShowFields",strFields);
				Session.Add("KeyField",strFields[0]);
				Session.Add("NoOrderFields","");

				#endregion

				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}

			#region 初始化字段

			string[] strShowFieldsArray = (string[])Session["ShowFields"];

			for(int i=0;i<=strShowFieldsArray.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strShowFieldsArray[i];
				bc.DataField = strShowFieldsArray[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}

            TemplateColumn theTC=new TemplateColumn();
            theTC.HeaderText="是否选择";
            theTC.ItemTemplate=new TemplateCheckBox();
            // Inserted at index 0, which shifts every bound column one place to the right.
            DataGridPro1.theDataGrid.Columns.AddAt(0,theTC);

				#endregion
		}
		
		
		/// <summary>
		/// Creates one auto-posting checkbox per row, so a tick posts back at once and raises
		/// Check_Clicked.
		/// </summary>
		private class TemplateCheckBox:ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet=new CheckBox();
           
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;

				container.Controls.Add(ckSet);
			}
		}

	}
}
