/*
 * Shows a popup page for picking a material record. It lists rows from three joined material
 * tables, filtered by the class id held in Session["PublicID"], in a DataGridPro whose first
 * column is an auto-posting checkbox. The columns come from Session["ShowFields"], which Init
 * resets to four defaults on first load. Load then fills the grid or runs the query named in
 * Session["Event"] on postback. Ticking a row stores its four values in Session["stuffclassify"]
 * and resubmits the form, and the next Load closes the popup with 'SubmitForm' as the window's
 * return value.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CustomControl;

	/// <summary>
	///		selectstuff_main 的摘要说明。
	/// </summary>
	public class selectstuff_main : System.Web.UI.Page
	{
		/// <summary>
		/// The three query methods share this connection, and each opens it just before executing
		/// its reader.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);//数据库访问连接器
		protected brametra.CustomControl.DataGridPro DataGridPro1;//声明自定义组件对象
		
		/// <summary>
		/// 显示查询结果集
		/// </summary>	
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The grid binds straight from the open reader, so callers close the reader and
			// connection only after this returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}		

		/// <summary>
		/// 显示数据表所有行
		/// </summary>	
		private void ShowAll()
		{
			SqlCommand mycommand=new SqlCommand();
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			String []szFields=(String [])Session["ShowFields"];
			
			// Only the first field is qualified with the base table, because 物料编号 appears in all
			// three joined tables. With the defaults this yields "select
			// 物料档案_基本档案.物料编号,物料名称,库存单位,缺省仓库".
			mycommand.CommandText="select 物料档案_基本档案."+szFields[0];			
			// GetUpperBound(0) is the last index, so this appends fields 1 through Length-1 with
			// comma separators.
			for (int loop=1;loop<=szFields.GetUpperBound(0);loop++)
			{
				mycommand.CommandText+=","+szFields[loop];
			}
			mycommand.CommandText+=" from  物料档案_基本档案,物料档案_控制档案,物料档案_数量档案  where 物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号 and 物料档案_数量档案.物料编号=物料档案_基本档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";			
			mycommand.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			if (Session["OrderField"]!=null)
			{
				// The order clause is appended after the where clause, so it must come last in the
				// text.
				mycommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			mycommand.Connection=sqlConnection1;
			SqlDataReader dreader=mycommand.ExecuteReader();
			ShowDataGrid( dreader );
			dreader.Close();
			sqlConnection1.Close();
		}

	

		/// <summary>
		/// 显示数据表搜索结果行
		/// </summary>	
		private void ShowSearchResult()
		{
			//显示数据表的搜索结果：
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			String []szFields=(String [])Session["ShowFields"];
			mycommand.CommandText="select 物料档案_基本档案."+szFields[0];			
			for (int loop=1;loop<=szFields.GetUpperBound(0);loop++)
			{
				mycommand.CommandText+=","+szFields[loop];
			}
            mycommand.CommandText+=" from 物料档案_基本档案,物料档案_控制档案,物料档案_数量档案  where 物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号 and 物料档案_数量档案.物料编号=物料档案_基本档案.物料编号) and  库存='S' and 购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";//加入搜索条件
			mycommand.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			// Every shown field is OR'ed in a LIKE test against the single @EventArg parameter. A
			// row matches when any of its displayed fields contains the search text.
			mycommand.CommandText+="and ( 物料档案_基本档案."+szFields[0]+" like '%'+@EventArg+'%' ";//加入搜索条件
			for (int loop=1;loop<=szFields.GetUpperBound(0);loop++)
			{
				mycommand.CommandText+="or "+szFields[loop]+" like '%'+@EventArg+'%' ";//加入搜索条件
			}
			mycommand.CommandText+=")";
			mycommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			if (Session["OrderField"]!=null)
			{
				mycommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader dreader=mycommand.ExecuteReader();
			ShowDataGrid( dreader );
			dreader.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// 显示数据表筛选结果行
		/// </summary>	
		private void ShowFilterResult()
		{
			//显示数据表的搜索结果：
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			String []szFields=(String [])Session["ShowFields"];
			mycommand.CommandText="select 物料档案_基本档案."+szFields[0];			
			for (int loop=1;loop<=szFields.GetUpperBound(0);loop++)
			{
				mycommand.CommandText+=","+szFields[loop];
			}
			mycommand.CommandText+=" from 物料档案_基本档案,物料档案_控制档案,物料档案_数量档案 where 物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号 and 物料档案_数量档案.物料编号=物料档案_基本档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";//加入搜索条件
			mycommand.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			// DBUtil.ParameterizeFilter receives the session's filter text and the command. Every
			// 物料编号 in the returned text is then qualified with the base table so the joined query
			// stays unambiguous.
			mycommand.CommandText+="and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),mycommand).Replace("物料编号","物料档案_基本档案.物料编号")+")";
			if (Session["OrderField"]!=null)
			{
				mycommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader dreader;
			// When the filter text produces SQL that fails to execute, the user gets an alert and
			// the grid is left unbound.
			try{ dreader=mycommand.ExecuteReader();}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid( dreader );
			dreader.Close();
			sqlConnection1.Close();
		
		}


		/// <summary>
		/// 设置checkbox的处理方法
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			// CheckedChanged wiring is not kept between requests, so Load reattaches it on every
			// request. Cells[0].Controls[0] is the checkbox from TemplateCheckBox because Init
			// inserts that column at index 0.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				System.Web.UI.WebControls.CheckBox ckSet=(System.Web.UI.WebControls.CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				ckSet.CheckedChanged+=new EventHandler(Check_Clicked);
			}
		}

		#region webform
		#region 服务器控件的自定义事件
		private void Check_Clicked(Object sender,System.EventArgs e)
		{
			System.Web.UI.WebControls.CheckBox ckSet=(System.Web.UI.WebControls.CheckBox)sender;
			// The checkbox's parent is its TableCell, and that cell's parent is the grid row.
			System.Web.UI.WebControls.DataGridItem datagridItem=(System.Web.UI.WebControls.DataGridItem)ckSet.Parent.Parent;
			// Cells 1 to 4 hold the first four bound columns, which sit after the checkbox column.
			string []valueTemp={datagridItem.Cells[1].Text.Trim(),datagridItem.Cells[2].Text.Trim(),datagridItem.Cells[3].Text.Trim(),datagridItem.Cells[4].Text.Trim()};
			Session.Add("stuffclassify",valueTemp);		
			// The resubmitted form reaches Page_Load with stuffclassify set, and that request
			// closes the popup.
			JSUtil.SubmitForm(this,"selectstuff_main");
		}// for webform

		#endregion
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
			this.Init += new System.EventHandler(this.selectstuff_main_Init);

		}
		#endregion

		/// <summary>
		/// 页面加载时的动作，原为显示所有数据
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

			// A request without a logged-in uid is sent to the login page and ends there.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//总是添加事件监控
			AttatchCheckBoxEvent();
			//选择完物料之后，用JS方法返回
			if (Session["stuffclassify"]!=null)
			{
                // The script sets the modal dialog's return value and then closes the parent
                // window. Load returns before any query runs.
                string szPop = "";
                szPop += "window.returnValue='SubmitForm';\n";
                szPop += "window.parent.close()";
                JSUtil.ExecuteStartup(this , szPop );
				return;
			}
			
			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 356);//webform
				// The first load only fills the grid when a publicID is passed. It also resubmits
				// the top frame's form and flags TreeClick.
				if (Request.QueryString["publicID"]!=null)
				{
					Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].selectstuff_top");
					Session.Add("PublicID",Request.QueryString["publicID"].ToString());
					ShowAll();
				}
				return;
			}
			//如果采用了上述初始化方法
			//响应事件是用到此动作
			if (Session["Event"]!=null)
			{
				// Each handled event is cleared after it runs so it does not repeat on later
				// postbacks. Unknown values are left in the session.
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

		/// <summary>
		///要初始化本表单的方法
		/// </summary>
		private void selectstuff_main_Init(object sender, System.EventArgs e)
		{
			//以下为本页面要添加的控件'System.Web.UI.WebControls.BoundColumn' .		
		
			System.Web.UI.WebControls.BoundColumn boundColumn;

			String []szHeaderText={"物料编号","物料名称","库存单位","缺省仓库"};//注意这里是表头
						
			// On first load the shared session keys are reset, so a previous use of this popup
			// cannot leak its field lists, ordering or class id.
			if (!this.IsPostBack)
			{
				//init all the static variable
				//系统级的变量由于始终保存在Session里，因此必须保证始终被更新而不可重复。
				
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("PublicID");
				
				//采用了系统级标量将表头和标量区分开来，后面同此用法
				String[] szDefaultFields={"物料编号","物料名称", "库存单位" ,"缺省仓库"};//注意这里是表头或标量名pp
				
				Session.Add("AllFields",szDefaultFields);
				Session.Add("ShowFields",szDefaultFields);
				Session.Add("KeyField",szDefaultFields[0]);
				Session.Add("NoOrderFields","");
                DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			//读入要显示的字段
			//用了共享标量
			String []szShowFields=(String [])Session["ShowFields"];
			
			// Columns are rebuilt on every request, postbacks included, because Init runs before
			// Load and the grid needs the same column set again.
			for (int loop=0;loop<=szShowFields.GetUpperBound(0);loop++)
			{
				boundColumn=new System.Web.UI.WebControls.BoundColumn();
				boundColumn.HeaderText =szShowFields[loop];
				boundColumn.DataField=szShowFields[loop];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);					
			}
			////// 添加自定义的浏览模板
			System.Web.UI.WebControls.TemplateColumn ckBoxColumn=new System.Web.UI.WebControls.TemplateColumn();
			ckBoxColumn.HeaderText="是否选择";
			ckBoxColumn.ItemTemplate=new TemplateCheckBox();
			// The checkbox column is inserted ahead of the bound columns, which fixes the cell
			// indexes used by Check_Clicked and AttatchCheckBoxEvent.
			DataGridPro1.theDataGrid.Columns.AddAt(0,ckBoxColumn);
			
		}//for init

		/// <summary>
		/// //为游标浏览添加自定义模板列,由它自己完成创建增加行集的任务，这才是客户端动态事件的核心
		/// </summary>
		private class TemplateCheckBox:System.Web.UI.ITemplate
		{
			/// <summary>
			/// Each InstantiateIn call overwrites this field, so it refers only to the most
			/// recently created checkbox.
			/// </summary>
			public System.Web.UI.WebControls.CheckBox ckSet;

			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet=new System.Web.UI.WebControls.CheckBox();
				ckSet.ID="ckSet";
				// AutoPostBack makes each tick post back at once, which raises CheckedChanged and
				// triggers the selection.
				ckSet.AutoPostBack=true;			
				container.Controls.Add(ckSet);
			}
		}// for template class
	}
}
