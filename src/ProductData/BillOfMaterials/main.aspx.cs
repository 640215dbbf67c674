/*
 * Shows a grid of records for the category id in Session["PublicID"] and lets the user tick one
 * row; that row's first field value goes into Session["BomID"], and the page then closes its
 * parent window. On every request public_main_Init builds a checkbox column plus four bound
 * columns. Page_Load then checks login, wires the row checkboxes, and does one of three things:
 * closes the window, loads all rows on a first visit, or runs the Session["Event"] command
 * (ShowAll, Search, Filter) on postback. The three query methods share one select and category
 * condition, add their own condition, and bind the reader through ShowDataGrid.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	///		public_main 的摘要说明。
	/// </summary>
	public class public_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each query method opens this connection just before executing and closes it after
		/// closing the reader.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region "这些私有函数用于页面本身的操作"
		private void ShowDataGrid(SqlDataReader dreader)		//显示一个数据读取器的结果
		{
			// DataBind reads the whole reader, so callers can close the reader and connection as
			// soon as this returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string[] szFields = new string[] {"物料编号","物料名称","物料规格","物料序号"};	//这里面的字符串，是索引字段名称
			int i;
			SqlDataReader dreader;

			SqlCommand sqlComm = new SqlCommand();
			sqlComm.CommandText = "select " + szFields[0];
			// GetUpperBound(0) is 3, so the loop appends the other three names after the first,
			// giving all four fields comma-separated.
			for(i=1;i<=szFields.GetUpperBound(0);i++)
				sqlComm.CommandText += "," + szFields[i];
			sqlComm.CommandText += " from  物料档案_基本档案  where 物料分类=@PublicID ";
			// Session["PublicID"] must already be set; the first load with a publicID query string
			// stores it.
			sqlComm.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			sqlComm.CommandText += " and  库存='S' and  控制='C' and  购制='M'";		//只允许选择"库存不控制为S, 自制物料属性为M,收费物料档案中的存货属性为C"的物料选为母件

			// A sort clause is added only when a sort field is in the session.
			if(Session["OrderField"] != null)
			{
				sqlComm.CommandText += " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			sqlComm.Connection =  sqlConnection1;
			dreader = sqlComm.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlComm = new SqlCommand();
			sqlComm.Connection =  sqlConnection1;
			SqlDataReader dreader;
			string[] szFields = new string[] {"物料编号","物料名称","物料规格","物料序号"};	//这里面的字符串，是索引字段名称
			int i;

			sqlComm.CommandText = "select " + szFields[0];
			for(i=1;i<=szFields.GetUpperBound(0);i++)
				sqlComm.CommandText += "," + szFields[i];
			sqlComm.CommandText += " from 物料档案_基本档案 where 物料分类=@PublicID ";
			sqlComm.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			sqlComm.CommandText += " and  库存='S' and  控制='C' and  购制='M'";		//只允许选择"库存不控制为S, 自制物料属性为M,收费物料档案中的存货属性为C"的物料选为母件

			sqlComm.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			// Every field is matched against the same parameter, so for EventArg "A1" a row is
			// kept if any of the four fields contains "A1".
			sqlComm.CommandText += "and ( " + szFields[0] + " like '%' + @EventArg + '%' ";
			for(i=1;i<=szFields.GetUpperBound(0);i++)
				sqlComm.CommandText += "or " + szFields[i] + " like '%' + @EventArg + '%' ";
			sqlComm.CommandText += ")";

			sqlConnection1.Open();
			dreader = sqlComm.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		private void ShowFilterResult()
		{
			SqlCommand sqlComm = new SqlCommand();
			sqlComm.Connection =  sqlConnection1;
			SqlDataReader dreader;
			string[] szFields = new string[] {"物料编号","物料名称","物料规格","物料序号"};	//这里面的字符串，是索引字段名称
			int i;

			sqlComm.CommandText = "select " + szFields[0];
			for(i=1;i<=szFields.GetUpperBound(0);i++)
				sqlComm.CommandText += "," + szFields[i];
			sqlComm.CommandText += " from 物料档案_基本档案 where 物料分类=@PublicID ";
			sqlComm.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			sqlComm.CommandText += " and  库存='S' and  控制='C' and  购制='M'";		//只允许选择"库存不控制为S, 自制物料属性为M,收费物料档案中的存货属性为C"的物料选为母件

			sqlConnection1.Open();
			try
			{
				// The text returned by DBUtil.ParameterizeFilter is appended as one parenthesized
				// condition; the command object is passed to it as well.
				sqlComm.CommandText += "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlComm) + ")";
				dreader = sqlComm.ExecuteReader();
			}
			catch
			{
				// An exception from building the filter or running the query closes the
				// connection, shows an alert and returns, so the grid is not rebound.
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return ;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Must run on every request before postback events fire, because handlers attached in code
		/// are not kept between requests; the checkbox is expected as the first control in cell 0
		/// of each row.
		/// </summary>
		private void AttatchCheckBoxEvent()	//登记每一行中的CheckBox控件的事件
		{
			//开始处理checkbox的事件
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				System.Web.UI.WebControls.CheckBox theCheckBox;	
				theCheckBox = (System.Web.UI.WebControls.CheckBox)((System.Web.UI.WebControls.TableCell)DataGridPro1.theDataGrid.Items[i].Cells[0]).Controls[0];
				theCheckBox.CheckedChanged += new System.EventHandler(Check_Clicked);
			}
			//开始处理checkbox的事件
		}

		private void Check_Clicked(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.CheckBox cbox  = (System.Web.UI.WebControls.CheckBox) sender;
			// The checkbox's parent is its table cell, and the cell's parent is the grid row.
			System.Web.UI.WebControls.DataGridItem thisRow = (System.Web.UI.WebControls.DataGridItem) cbox.Parent.Parent;
			// Cells[1] is the first bound field because the checkbox column was inserted at index
			// 0.
			Session.Add("BomID",thisRow.Cells[1].Text);
			// The resubmitted form starts a new request in which Page_Load finds BomID and closes
			// the window.
			JSUtil.SubmitForm(this,"public_main");
		}


		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Runs before the BomID check so that row checkbox clicks are wired on every postback.
			AttatchCheckBoxEvent();
			
			//在这里检测点击了DatagGridPro的选择按钮
			if(Session["BomID"] != null)
			{
				string sclientscript="";		//清空脚本
				//设置返回值
				sclientscript += "window.returnValue='SubmitForm';\n";
				// Setting the return value and closing the parent is all this request does; the
				// return skips loading and event handling.
				sclientscript += "window.parent.close()";
				JSUtil.ExecuteStartup(this,sclientscript);
				return;
			}
			//在这里检测点击了DatagGridPro的选择按钮

			if(!IsPostBack)
			{
				// Five widths, matching the checkbox column plus the four bound columns built in
				// public_main_Init.
				DataGridPro1.szColumnsWidth = "68,150,150,150,150";

				if(Request.QueryString["publicID"] != null)
				{
					//获取查询字符串值
					Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].public_top");
					// PublicID is stored before ShowAll, which reads it.
					Session.Add("PublicID",Request.QueryString["publicID"].ToString());
					ShowAll();
				}
				// A first load without a publicID query string leaves the grid empty.
				return;
			}
			
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Clearing the event after it is handled stops later postbacks, such as
						// checkbox ticks, from running the query again.
						Session["Event"] = null;
						return;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						return;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						return;
					// An unrecognized event value is left in the session.
					default:
						return;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)	//初始化页面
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
		/// Runs on every request, postbacks included, so the grid is given its columns again each
		/// time.
		/// </summary>
		private void public_main_Init(object sender, System.EventArgs e)
		{
			//如果第一次进入页面
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			//开始做数据表格列标题，这里只能进行一次
			
			BoundColumn theColumn;
			string[] szFields = new string[] {"物料编号","物料名称","物料规格","物料序号"};	//这里面的字符串，是索引字段名称
			DataGridPro1.bAllowSelection = false;

			// 附加所有的字段
			int i;
			for(i=0;i<=szFields.GetUpperBound(0);i++)
			{
				theColumn = new BoundColumn();
				theColumn.HeaderText = szFields[i];
				theColumn.DataField = szFields[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}

			//构建第一列，用于显示被选中和未选中的物料
			TemplateColumn theCheckBoxColumn = new TemplateColumn();		//构建模板列
			theCheckBoxColumn.HeaderText = "是否选择";						//构建列标题
			theCheckBoxColumn.ItemTemplate = new TemplateCheckBox();		//向模板列中添加模板组件，这是自定义的类
			// Inserting at index 0 moves the four bound fields into cells 1 to 4, which
			// Check_Clicked and AttatchCheckBoxEvent depend on.
			DataGridPro1.theDataGrid.Columns.AddAt(0,theCheckBoxColumn);	//在第一列中添加模板列
			
		}

		#region "模板类"
		/// <summary>
		/// InstantiateIn is called once for each row, so each row gets its own checkbox, and ckSet
		/// is left holding the last one created.
		/// </summary>
		class TemplateCheckBox : ITemplate	//复制生成模板
		{
			//定义模板中的控件
			public System.Web.UI.WebControls.CheckBox ckSet;	
			
			public void InstantiateIn(System.Web.UI.Control container) 
			{
				ckSet = new System.Web.UI.WebControls.CheckBox();
				ckSet.ID = "ckSet";
				// AutoPostBack posts the page back as soon as a box is ticked, which lets
				// Check_Clicked run.
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);
			}
		}


		#endregion
}
}
