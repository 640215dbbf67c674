/*
 * Lists records from one table for a category id kept in Session["PublicID"], showing four columns
 * in a DataGridPro with a checkbox column in front. On a first load the page takes the category
 * from the first row of the category table, or from the publicID query string, and shows every
 * matching record. On a postback, Session["Event"] picks a full listing, a contains-search over
 * the four columns or a filter expression, and each of these branches clears the event afterwards.
 * Ticking a checkbox stores that row's first field in Session["BomID"], and any load that finds
 * BomID set emits script that returns a value and closes the parent window. The same four field
 * names are repeated in each query method and in the column setup, so they must be changed
 * together.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	public class public_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each query method opens and closes this shared connection itself.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	
	
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The reader is bound directly, so DataBind reads every row before the caller closes
			// the reader.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string [] szFieldName;
			int nK;

			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();

			szFieldName = new string[4];
			szFieldName[0] = "物料编号";
			szFieldName[1] = "物料名称";
			szFieldName[2] = "物料规格";
			szFieldName[3] = "物料序号";

			objCommand.CommandText = "select " + szFieldName[0];
			// GetUpperBound(0) is 3 for four names, so indexes 1 to 3 are appended with commas
			// after index 0.
			for(nK = 1; nK <= szFieldName.GetUpperBound(0); nK ++)
			{
				objCommand.CommandText = objCommand.CommandText +  "," + szFieldName[nK];
			}

			objCommand.CommandText = objCommand.CommandText + 
				" from  物料档案_基本档案  where 物料分类=@PublicID and  库存='S' ";
			// Session["PublicID"] must already be set, or ToString on null throws.
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PublicID", Session["PublicID"].ToString()));

			if(Session["OrderField"]!=null)
			{
				// The session value is appended as the ORDER BY text without change.
				objCommand.CommandText = objCommand.CommandText + " order by " + Session["OrderField"].ToString();
			}

			// Closing first lets this method reopen the connection when InitDataGridPro calls it
			// while its own reader is still open.
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			objCommand.Connection = this.sqlConnection1;
			System.Data.SqlClient.SqlDataReader objreader = objCommand.ExecuteReader();
			this.ShowDataGrid(objreader);
			objreader.Close();
			this.sqlConnection1.Close();
		}
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			objCommand.Connection = this.sqlConnection1;

			System.Data.SqlClient.SqlDataReader objreader;
			string [] szFieldName;
			int nK;

			szFieldName = new string[4];
			szFieldName[0] = "物料编号";
			szFieldName[1] = "物料名称";
			szFieldName[2] = "物料规格";
			szFieldName[3] = "物料序号";

			objCommand.CommandText = "select " + szFieldName[0];
			for(nK = 1; nK <= szFieldName.GetUpperBound(0); nK ++)
			{
				objCommand.CommandText = objCommand.CommandText +  "," + szFieldName[nK];
			}

			// Adds a group of LIKE tests joined by OR, so a row matches when any of the four
			// columns contains @EventArg, e.g. "12" matches a code "A123".
			objCommand.CommandText = objCommand.CommandText +
				" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='S'   " +
				"and ( " + szFieldName[0] + " like '%' + @EventArg + '%' ";

			for(nK = 1; nK <= szFieldName.GetUpperBound(0); nK ++)
			{
				objCommand.CommandText = objCommand.CommandText + "or " + szFieldName[nK] + " like '%' + @EventArg + '%' ";
			}
			objCommand.CommandText += ")";
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PublicID", Session["PublicID"].ToString()));
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", Session["EventArg"].ToString()));

			this.sqlConnection1.Open();
			objreader = objCommand.ExecuteReader();
			this.ShowDataGrid(objreader);
			objreader.Close();
			this.sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			objCommand.Connection = this.sqlConnection1;

			System.Data.SqlClient.SqlDataReader objreader;
			string [] szFieldName;
			int nK;

			szFieldName = new string[4];
			szFieldName[0] = "物料编号";
			szFieldName[1] = "物料名称";
			szFieldName[2] = "物料规格";
			szFieldName[3] = "物料序号";

			objCommand.CommandText = "select " + szFieldName[0];
			for(nK = 1; nK <= szFieldName.GetUpperBound(0); nK ++)
			{
				objCommand.CommandText = objCommand.CommandText +  "," + szFieldName[nK];
			}

			objCommand.CommandText = objCommand.CommandText +
				" from 物料档案_基本档案  where 物料分类=@PublicID  and  库存='S' ";
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PublicID", Session["PublicID"].ToString()));

			this.sqlConnection1.Open();
			try
			{
				// DBUtil.ParameterizeFilter turns the session filter text into a condition that
				// uses this command. If building or executing that condition throws, an alert is
				// shown and the method returns before binding.
				objCommand.CommandText = objCommand.CommandText + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), objCommand) + ")";
				objreader = objCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				return;
			}
			this.ShowDataGrid(objreader);
			objreader.Close();
			this.sqlConnection1.Close();

		}


		private void AttatchCheckBoxEvent()
		{
			// Handlers are attached on each load, before postback change events are raised.
			// Cells[0].Controls[0] is the checkbox that TemplateCheckBox puts in the column
			// inserted at index 0.
			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				CheckBox cb = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				cb.CheckedChanged += new System.EventHandler(this.Check_Clicked);
			}
		}
		// 当鼠标点击datagrid中某个多选框的时候，保存当前的
		private void Check_Clicked(Object sender, EventArgs e)
		{

			CheckBox ckl=(CheckBox)sender;
			// The checkbox's parent is its cell and the cell's parent is the row. Cells[1] is the
			// first bound column, the first field name.
			DataGridItem dgi=(DataGridItem)ckl.Parent.Parent;
			
			Session.Add("BomID",dgi.Cells[1].Text);	
			
            JSUtil.SubmitForm(this, "public_main");
		}

		private void InitDataGridPro()
		{
			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			objCommand.Connection = this.sqlConnection1;
			objCommand.CommandText = "select 分类编号,分类名称 from  物料档案_物料分类";
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objreader = objCommand.ExecuteReader();
			// Only the first category row is used; if there is none, no rows are shown and
			// PublicID is left unchanged.
			if(objreader.Read())
			{
				Session["PublicID"] = objreader[0].ToString();
				this.ShowAll();
			}

			objreader.Close();
			this.sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			this.AttatchCheckBoxEvent();

			// Once BomID is set, every load emits the closing script and returns before any grid
			// work, and BomID is not cleared here.
			if(Session["BomID"]!=null)
			{
				string jsStr="";
				jsStr+="window.returnValue='SubmitForm';\n";		
				jsStr+="window.parent.close()";
				JSUtil.ExecuteStartup(this,jsStr);
				
				return;
			}

			if(!IsPostBack)
			{					
				// There are five widths: one for the checkbox column and one for each of the four
				// bound columns.
				DataGridPro1.szColumnsWidth="68,150,150,150,150";
				
				this.InitDataGridPro();

				// A publicID query string replaces the category chosen by InitDataGridPro, so the
				// listing query runs a second time with the new id.
				if(Request.QueryString["publicID"]!=null)
				{
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].public_top");
					Session.Add("PublicID", Request.QueryString["publicID"].ToString());
					this.ShowAll();
				}
				
			}
			else
			{
				// Events other than the three named ones fall to default and stay in the session.
				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							this.ShowAll();
							
							//由文本框或工具栏触发的事件处理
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

						default:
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
			this.Init += new System.EventHandler(this.public_main_Init);

		}
		#endregion

		#region 初始化DataGridPro
		/// <summary>
		/// Columns are built on every request, before Load, so rows restored on a postback have
		/// their checkbox ready when Page_Load attaches the handlers.
		/// </summary>
		private void public_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{			
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			BoundColumn bcol;
			string [] szFieldName;

			szFieldName = new string[4];
			szFieldName[0] = "物料编号";
			szFieldName[1] = "物料名称";
			szFieldName[2] = "物料规格";
			szFieldName[3] = "物料序号";

			DataGridPro1.bAllowSelection=false;
		
			for (int i=0; i <= szFieldName.GetUpperBound(0); i++)
			{
				bcol= new BoundColumn();
				bcol.HeaderText=szFieldName[i];
				bcol.DataField=szFieldName[i];
				DataGridPro1.theDataGrid.Columns.Add(bcol);	
			}				
			
			TemplateColumn col = new TemplateColumn();
			
			col.HeaderText = "是否选择";
			
			col.ItemTemplate = new TemplateCheckBox();
			// Inserting at 0 after the bound columns shifts them to cells 1 to 4, which is the
			// position Check_Clicked relies on.
			DataGridPro1.theDataGrid.Columns.AddAt(0,col);
	

		}
		#endregion
		/// <summary>
		/// Creates one auto-posting checkbox per row. Each DataGridItem is a naming container, so
		/// the repeated "ckSet" id stays unique on the page, and the ckSet field keeps only the
		/// last checkbox created.
		/// </summary>
		private class TemplateCheckBox:System.Web.UI.ITemplate
		{
			public CheckBox ckSet;
		
			public void InstantiateIn(System.Web.UI.Control container)
			{
		
				ckSet =new CheckBox();
				ckSet.ID ="ckSet";
				ckSet.AutoPostBack=true;
				
				container.Controls.Add(ckSet);		
			}
		}
	}
}
