/*
 * Lists materials whose design record is flagged as a matrix parent, lets the user tick one,
 * stores its number in session and closes the dialog window. At Init a check-box template column
 * is put first, then one bound column per name in the session field list; on the first request
 * Init also seeds that list and the sort field. Page_Load sends users with no session uid to the
 * login page, fills the grid from the query string on the first request, then runs the listing
 * named by the session value xEvent (all, search or filter) and clears that value. Each listing
 * opens the shared connection, binds a reader to the grid, then closes the reader and the
 * connection. Check-box handlers are attached at the end of every Page_Load, so a click raises
 * Check_Clicked on the postback.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// SelectMatrixMaterielNumber_main 的摘要说明。
	/// </summary>
	public class SelectMatrixMaterielNumber_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// Shared by all listing methods, each of which opens it for one reader, so only one
		/// listing can run at a time.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		
		}

				
		/// <summary>
		/// Creates one auto-postback check box per row; other methods find it as Controls[0] of
		/// cell 0.
		/// </summary>
		private class TemplateCheckBox : ITemplate	
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				
				ckSet				= new CheckBox();
				ckSet.ID			= "ckSet";
				ckSet.AutoPostBack	= true;
				
				container.Controls.Add(ckSet);

			}
		}

		private void ShowPart()
		{
			//初始化命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;

			cmd.CommandText = 	"select 物料档案_基本档案.物料编号 as 物料编号,物料名称,物料规格,物料序号 "
				+ "from 物料档案_基本档案,物料档案_设计档案 " 
				+ "where 物料档案_基本档案.物料编号=物料档案_设计档案.物料编号 "
				+ "and 物料档案_设计档案.矩阵父项=1 ";

			// Only reached when xID is present, since Page_Load checks for null first. An empty
			// xID adds no category condition; "01" adds a prefix match on "01%".
			if (Request.QueryString["xID"].ToString().Length == 0)
			{
				cmd.CommandText += "";
			}
			else
			{
				cmd.CommandText += " and 物料分类 LIKE @xID";
				cmd.Parameters.Add(new SqlParameter("@xID", Request.QueryString["xID"].ToString() + "%"));
			}

			sqlConnection1.Open();
			SqlDataReader theReader;
			try
			{
				theReader = cmd.ExecuteReader();	
			}

			catch 
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			
			ShowDataGrid(theReader);
		
			theReader.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// 被选中行的单击选中事件
		/// </summary>
		private void Check_Clicked(object sender, EventArgs e)
		{
			CheckBox ck;
			// Stops at the first checked row. Cell 1 is the first bound column, which holds 物料编号
			// with the seeded field list, because column 0 is the check-box column.
			for(int i=0; i<=(DataGridPro1.theDataGrid.Items.Count-1); i++)
			{
				ck = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if (ck.Checked == true)
				{
					//在Session中保存选中的物料编号信息
					Session.Add("mySelectedMatrixMateriel",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());

					//把submitForm内容传给window.returnValue
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
					return;
				}
			}
		}


		/// <summary>
		/// 在每行的单击选中时处理函数赋给响应的控件
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			CheckBox ck;
			for(int i=0; i<=(DataGridPro1.theDataGrid.Items.Count-1); i++)
			{
				ck = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				ck.CheckedChanged += new EventHandler(Check_Clicked);
			}
		}


		
		private void ShowSearchResult()
		{

			//初始化命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			if (Session["ShowFields_txtDbl"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			//显示字段
			cmd.CommandText += "select  物料档案_基本档案.物料编号 as 物料编号,物料名称,物料规格,物料序号" +
				"  from 物料档案_基本档案,物料档案_设计档案 ";

			//设置查询路径
			string szPath = "";
			// With no xID there is no category condition. An empty xID matches any category,
			// including NULL. Any other value becomes a prefix match.
			if (Request.QueryString["xID"] != null)
			{
				if (Request.QueryString["xID"].ToString().Length == 0)
				{
					szPath = " and  (物料分类 LIKE  '%' or 物料分类 IS NULL) " ;
				}
				else
				{
					szPath = " and (物料分类 LIKE @xID)";
					cmd.Parameters.Add(new SqlParameter("@xID", Request.QueryString["xID"].ToString() + "%"));
				}
			}

			cmd.CommandText = cmd.CommandText
				+ "where  物料档案_基本档案.物料编号=物料档案_设计档案.物料编号 "
				+ "and 物料档案_设计档案.矩阵父项=1 "
				+ " and (物料档案_基本档案.物料编号 like @xEventArg " ;
			// The session term is wrapped in % on both sides, so "12" matches any value that
			// contains "12".
			cmd.Parameters.Add(new SqlParameter("@xEventArg", "%" + Session["xEventArg"].ToString() + "%"));

			//取得显示列
			string[] szShowFields = ((string[])Session["ShowFields_txtDbl"]);
			//做搜索条件
			for (int i=1; i<=(szShowFields.GetUpperBound(0));i++)
			{
				cmd.CommandText += "or " + szShowFields[i] +" like @xEventArg ";
			}
			// Closes the OR group, so the category condition added next applies to the whole
			// group.
			cmd.CommandText +=  ")" ;
			//在搜索条件着加入查询路径
			cmd.CommandText += szPath;

			if (Session["OrderField"] != null)
			{
				cmd.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader theReader = cmd.ExecuteReader();
			ShowDataGrid(theReader);		
			theReader.Close();
			sqlConnection1.Close();
		}


		private void ShowAll()
		{
			SqlDataReader theReader;
			//初始化命令对象
			SqlCommand cmd = new SqlCommand();

			if (Session["ShowFields_txtDbl"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string szPath = "";
			if (Request.QueryString["xID"] != null)
			{
				if (Request.QueryString["xID"].ToString().Length == 0)
				{
					szPath = " and  (物料分类 LIKE  '%' or 物料分类 IS NULL) " ;
				}
				else
				{
					szPath = " and (物料分类 LIKE @xID)";
					cmd.Parameters.Add(new SqlParameter("@xID", Request.QueryString["xID"].ToString() + "%"));
				}
			}

			//显示字段
			cmd.CommandText = cmd.CommandText 
				+ "select 物料档案_基本档案.物料编号 as 物料编号,物料名称,物料规格,物料序号 from 物料档案_基本档案,物料档案_设计档案 "
				+ "where  物料档案_基本档案.物料编号=物料档案_设计档案.物料编号 "
				+ "and 物料档案_设计档案.矩阵父项=1 " + szPath;

			if (Session["OrderField"] != null)
			{
				cmd.CommandText += " order by " + Session["OrderField"].ToString();
			}


			sqlConnection1.Open();
			cmd.Connection = this.sqlConnection1;
			theReader = cmd.ExecuteReader();
			ShowDataGrid(theReader);		
			theReader.Close();
			sqlConnection1.Close();
		}



		private void ShowFilterResult()
		{

			//初始化命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			if (Session["ShowFields_txtDbl"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			//显示字段
			cmd.CommandText += "select 物料档案_基本档案.物料编号 as 物料编号,物料名称,物料规格,物料序号" +
				"  from 物料档案_基本档案,物料档案_设计档案 ";

			cmd.CommandText = cmd.CommandText
				+ "where  物料档案_基本档案.物料编号=物料档案_设计档案.物料编号 "
				+ "and 物料档案_设计档案.矩阵父项=1 "
				+ " and (" + DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(),cmd).Replace("物料编号","物料档案_基本档案.物料编号") + ")";

			if (Session["OrderField"] != null)
			{
				cmd.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader theReader;
			try
			{
				theReader = cmd.ExecuteReader();	
			}

			catch 
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(theReader);		
			theReader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid counts as not logged in.
			if(Session["uid"] == null ||Session["uid"].ToString()=="")
			{
				//没有登录，先登陆
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//第一次进入被页面时显示列表
			if (!IsPostBack)
			{
				if (Request.QueryString["xID"] != null)
				{
					ShowPart();		
				}
			}

			//根据对按钮的事件类型调用相应得方法显示查询结果
			if(Session["xEvent"] != null)
			{				
				// An unknown xEvent value matches no case and stays in session.
				switch(Session["xEvent"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Cleared after use so a later postback does not run the same listing
						// again.
						Session["xEvent"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["xEvent"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["xEvent"] = null;
						break;
				}
			}

			//在isPostBack时绑定控件
			AttatchCheckBoxEvent();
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
			this.Init += new System.EventHandler(this.SelectMatrixMaterielNumber_main_Init);

		}
		#endregion

		private void SelectMatrixMaterielNumber_main_Init(object sender, System.EventArgs e)
		{
			TemplateColumn theCol = new TemplateColumn();
			//列头
			theCol.HeaderText		= "选择";	
					
			theCol.ItemTemplate = new TemplateCheckBox();
				
			// Inserted at position 0 so the check box stays left of the bound columns added below.
			this.DataGridPro1.theDataGrid.Columns.AddAt(0,theCol);

			//在页面每次初始化时
			BoundColumn myBC;
			// Only the first request resets the field list and the sort field; postbacks keep the
			// session values.
			if (!IsPostBack)
			{
				//去掉要显示在内容面板的字段名
				Session.Remove("ShowFields_txtDbl");
				//去掉要排序字段名
				Session.Remove("OrderField");
			
				//如果有必要给要显示在内容面板的字段名赋初值
				string[] temp = new string[]{"物料编号","物料名称","物料规格","物料序号"};
				Session.Add("ShowFields_txtDbl",temp);
				//如果有必要给要排序字段名赋初值
				Session.Add("OrderField",temp[0]);

				//设置为不分页
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			//显示其它可以显示的列
			string[] szFields = ((string[])Session["ShowFields_txtDbl"]);
			// Builds one bound column per session field name on every request, with the name used
			// both as header and as data field.
			for (int i=0; i<=szFields.GetUpperBound(0);i++)
			{					
				myBC = new BoundColumn();
				myBC.HeaderText	= szFields[i];
				myBC.DataField	= szFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myBC);
			}
			DataGridPro1.bAllowSelection=false;

		}
	}
}
