/*
 * Shows the rows of 物料档案_基本档案 in a grid with one checkbox per row, so the user can pick one 物料编号
 * and close the window. A request without a non-empty Session["uid"] is sent to the login page.
 * Otherwise Page_Load inserts the checkbox column at index 0 and binds one of two lists: the full
 * list, 30 rows per page, through InitialTable, or, for a non-empty MaterielID query value, only
 * the rows of that 物料分类 on a single page, through InitialTableSearch. While rows bind,
 * DataGrid1_ItemDataBound runs one more query per row and puts a tree of the row's fields in cell
 * 1. Checking a box posts back to Check_Clicked. Every query shares sqlConnection1, which is
 * opened and closed around each reader.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using System.Web.Mail;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techquery_txtFromDblData_frame 的摘要说明。
	/// </summary>
	public class techquery_txtFromDblData_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		

		/// <summary>
		/// One connection per page request, built from the BrametraSqlConnectionString setting.
		/// Each query opens it and closes it again, because opening a SqlConnection that is already
		/// open throws.
		/// </summary>
		private SqlConnection sqlConnection1  = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Paging needs the data source bound again, so InitialTable runs after the index is set.
		/// The label shows the page count and the 1-based page number: 95 rows at 30 per page,
		/// moved to NewPageIndex 2, give "4--3".
		/// </summary>
		private void DataGrid1_PageIndexChanged(object sender, DataGridPageChangedEventArgs e)
			
		{
			DataGrid1.CurrentPageIndex = e.NewPageIndex;

			int pageNo = DataGrid1.CurrentPageIndex+1;
			InitialTable();		
			Label1.Text = DataGrid1.PageCount.ToString() + "--" + pageNo.ToString();

		}
		/// <summary>
		/// Labels for the tree's child nodes. Member i names column i of the SELECT in
		/// DataGrid1_ItemDataBound, so both lists must keep the same 15 entries in the same order.
		/// </summary>
		private enum ColName
		{
			物料编号,
			物料名称,
			物料规格,
			物料序号,
			物料分类,
			库存,
			控制,
			购制,
			低位代码,
			帐本号,
			帐页号,
			计划员,
			采购员,
			保管员,
			基本备注
		}
		private void DataGrid1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{		
			// ItemIndex -1 marks the header, footer and pager rows. "&nbsp;" is an empty bound
			// cell.
			if(e.Item.ItemIndex!=-1&&((TableRow)e.Item).Cells[1].Text != "&nbsp;" )
			{
				TreeView tv = new TreeView();
				
				SqlCommand objCommand1 = new SqlCommand();
				objCommand1.Connection = sqlConnection1;
				objCommand1.CommandText = "Select 物料编号,物料名称,物料规格,物料序号,物料分类,库存,控制,购制,低位代码,帐本号,帐页号,计划员,采购员,保管员,基本备注 From 物料档案_基本档案 where  (物料编号 = @MaterielNo)";
				// Cells[1] holds the 物料编号 text because the checkbox column takes index 0.
				objCommand1.Parameters.Add("@MaterielNo",((TableRow)e.Item).Cells[1].Text.ToString());
				sqlConnection1.Open();
				SqlDataReader objReader = objCommand1.ExecuteReader();
				// If no row matches, the tree stays empty but is still added to the cell below.
				if (objReader.Read())
				{
					tv.Nodes.Clear();

					TreeNode node = new TreeNode();
					node.ID = null;
					node.Text = objReader[0].ToString();
					tv.Nodes.Add(node);
					
					node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");//捆绑颜色
					node.SelectedStyle.Add("COLOR","purple");//捆绑颜色
					// The count of 15 matches the SELECT and ColName. With i = 1 the child text is
					// "物料名称:" followed by the row's value. The root holds only the 物料编号.
					for(int i=0;i<15;i++)
					{
						node = new TreeNode();
						node.ID = objReader[i].ToString();
						node.Text = ((ColName)(i)).ToString() +":" +objReader[i].ToString();
						tv.Nodes[0].Nodes.Add(node);
						node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");//捆绑颜色
						node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");//捆绑颜色
						node.SelectedStyle.Add("COLOR","navy");//捆绑颜色
						node.SelectedStyle.Add("FONT-SIZE","10pt");
						node.HoverStyle.Add("FONT-SIZE","8pt");
						node.HoverStyle.Add("COLOR","purple");//捆绑颜色
						node.DefaultStyle.Add("FONT-SIZE","8pt");
						node.DefaultStyle.Add("COLOR","black");//捆绑颜色
						node.HoverStyle.Add("BACKGROUND-COLOR","transparent");//捆绑颜色
					}
					
					
				}
                                // SelectExpands with ShowPlus off means clicking the root, rather
                                // than a plus sign, opens its children.
                                tv.ShowToolTip = false;
				tv.SelectExpands=true;
				tv.ShowPlus = false;
				tv.ShowLines=false;
				// Closed before the next item binds, since that item's handler opens
				// sqlConnection1 again.
				objReader.Close();
				sqlConnection1.Close();
				((TableRow)e.Item).Cells[1].Controls.Add (tv);
			}
		}
		#region Web 窗体设计器生成的代码
		
		/// <summary>
		/// Item template for the 选择 column. AutoPostBack makes ticking a box submit the form at
		/// once, which raises CheckedChanged on the server.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				ckSet.AutoPostBack = true;
				container.Controls.Add (ckSet);
			}
		
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Runs after InitializeComponent because base.OnInit raises Init, and the Init handler
			// that wires ItemDataBound is attached only in InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
                        this.Load += new System.EventHandler(this.Page_Load);
                        this.Init += new System.EventHandler(this.techquery_txtFromDblData_frame_Init);

		}
		#endregion

		/// <summary>
		/// Builds a table of three string columns plus 第n条, which numbers rows 1, 2, 3… in reader
		/// order, then binds it to DataGrid1.
		/// </summary>
		private void InitialTable()
		{
			DataTable table = new DataTable("myTable");
			DataColumn column;
			DataRow row;

			// Create new DataColumn, set DataType, ColumnName and add to DataTable
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = false;
			column.Caption = "物料编号";
			column.ColumnName = "物料编号";
			table.Columns.Add(column);

			// Create second column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.Caption = "物料名称";
			column.ColumnName = "物料名称";
			column.DefaultValue = null;
			table.Columns.Add(column);
	
			// Create third column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");

			column.Caption = "物料规格";
			column.ColumnName = "物料规格";
			column.DefaultValue = null;
			table.Columns.Add(column);
	
			// Create fourth column.
			DataColumn idColumn = table.Columns.Add("第n条", typeof(System.Int32));
			idColumn.AutoIncrement = true;
			idColumn.AutoIncrementSeed = 1;
			idColumn.AutoIncrementStep = 1;

			SqlCommand objCommand = new SqlCommand();
			objCommand.Connection = sqlConnection1;
			objCommand.CommandText = "Select 物料编号,物料名称,物料规格 From 物料档案_基本档案 ";
			sqlConnection1.Open();
			SqlDataReader objReader = objCommand.ExecuteReader();
			while (objReader.Read())
			{ 
				row=table.NewRow();
				// ToString turns a database NULL into "", so 物料编号, which disallows nulls, still
				// gets a value.
				row["物料编号"] = objReader[0].ToString();
				row["物料名称"] = objReader[1].ToString();
				row["物料规格"] = objReader[2].ToString();
				table.Rows.Add(row);

							 
			}
			objReader.Close();
			// The connection must be closed before DataBind, because DataGrid1_ItemDataBound
			// reopens it for every row during binding.
			sqlConnection1.Close();
			
			
			DataSet ds = new DataSet();
			ds.Tables.Add(table);
			DataView dataview = new DataView(ds.Tables[0]);
			DataGrid1.DataSource =dataview;
			DataGrid1.DataBind();
			DataGrid1.BorderColor = Color.Gray;
		}
		/// <summary>
		/// Loads the same full table as InitialTable, then narrows it with a DataView.RowFilter
		/// built from a second query for codes of the requested 物料分类.
		/// </summary>
		private void InitialTableSearch()
		{
			DataTable table = new DataTable("mySearchTable");
			DataColumn column;
			DataRow row;

			// Create new DataColumn, set DataType, ColumnName and add to DataTable
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = false;
			column.Caption = "物料编号";
			column.ColumnName = "物料编号";
			table.Columns.Add(column);

			// Create second column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.Caption = "物料名称";
			column.ColumnName = "物料名称";
			column.DefaultValue = null;
			table.Columns.Add(column);
	
			// Create third column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");

			column.Caption = "物料规格";
			column.ColumnName = "物料规格";
			column.DefaultValue = null;
			table.Columns.Add(column);
	
			// Create fourth column.
			DataColumn idColumn = table.Columns.Add("第n条", typeof(System.Int32));
			idColumn.AutoIncrement = true;
			idColumn.AutoIncrementSeed = 1;
			idColumn.AutoIncrementStep = 1;

			SqlCommand objCommand = new SqlCommand();
			objCommand.Connection = sqlConnection1;
			objCommand.CommandText = "Select 物料编号,物料名称,物料规格 From 物料档案_基本档案 ";
			sqlConnection1.Open();
			SqlDataReader objReader = objCommand.ExecuteReader();
			while (objReader.Read())
			{ 
				row=table.NewRow();
				row["物料编号"] = objReader[0].ToString();
				row["物料名称"] = objReader[1].ToString();
				row["物料规格"] = objReader[2].ToString();
				table.Rows.Add(row);
							 
			}
			objReader.Close();
			sqlConnection1.Close();
		
			// The empty-MaterielID branch still runs a query, but the read loop below is skipped,
			// so the filter stays empty.
			objCommand.Connection = sqlConnection1;
			string filter="";
			if(Request.QueryString["MaterielID"].ToString()=="")
			{
				objCommand.CommandText = "select 物料编号 from 物料档案_基本档案";
			}
			else
			{
				objCommand.CommandText = "select 物料编号 from 物料档案_基本档案 where  物料分类=@MaterielID ";
				objCommand.Parameters.Add("@MaterielID",Request.QueryString["MaterielID"].ToString());
			}
			sqlConnection1.Open();
			try
			{
				objReader = objCommand.ExecuteReader();
				if(Request.QueryString["MaterielID"].ToString()!="")
				{
					while (objReader.Read())
					{
						// Each code adds one or-clause. Doubling single quotes keeps a code such
						// as O'B as one literal, 'O''B'.
						filter =filter +" or 物料编号='"+ objReader[0].ToString().Replace("'","''") + "'";
					}
				}
			}
			catch
			{
				JSUtil.Alert (this, "筛选字符串格式错误！");
				// Returns before anything is bound.
				return;
			}
			objReader.Close();
			sqlConnection1.Close();

			DataSet ds = new DataSet();
			ds.Tables.Add(table);
			DataView dataview = new DataView(ds.Tables["mySearchTable"]);
			DataGrid1.DataSource =dataview;
			// The leading 物料编号=NULL term lets every clause start with "or". Codes A1 and B2 give "
			// 物料编号=NULL  or 物料编号='A1' or 物料编号='B2' ".
			dataview.RowFilter= string.Format(" 物料编号=NULL {0} ",filter);
			DataGrid1.DataBind();
			DataGrid1.BorderColor = Color.Gray;
		}

		/// <summary>
		/// The first checked row wins: its code goes to Session["OKOK"], the dialog returns
		/// "SubmitForm", and the window closes.
		/// </summary>
		private void Check_Clicked(Object sender, EventArgs e) 
		{
			CheckBox Checkbox;
			for(int idx=0; idx < DataGrid1.Items.Count; idx++)
			{
				Checkbox = (CheckBox)( (TableRow)DataGrid1.Items[idx]).Cells[0].Controls[0];
				if(Checkbox.Checked)
				{
					// Cells[1].Controls[0] is the tree added in DataGrid1_ItemDataBound. Its root
					// node's text is the 物料编号.
					TreeView tv=(TreeView)((TableRow)DataGrid1.Items[idx]).Cells[1].Controls[0];
					Session.Add("OKOK",tv.Nodes[0].Text.ToString());
								
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
					return;
				}
			}
		}
		/// <summary>
		/// Must run after binding, because the checkboxes exist only once items are created. It
		/// runs on every request, since event handlers are not kept between requests.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			CheckBox Checkbox;
			for(int i=0; i < DataGrid1.Items.Count; i++)
			{
				Checkbox = (CheckBox)( (TableRow)DataGrid1.Items[i]).Cells[0].Controls[0];
				Checkbox.CheckedChanged +=new EventHandler(Check_Clicked);
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否有登录如果没有登录就退回到登录页面
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// Inserted before binding so the checkbox is cell 0 and the 物料编号 is cell 1 in every
			// row.
			TemplateColumn tc =new TemplateColumn();
			tc.HeaderText="选择";
			tc.ItemTemplate=new TemplateCheckBox();
			DataGrid1.Columns.AddAt(0,tc); 
			
			//以下语句通用数据表显示
			if(Request.QueryString["MaterielID"]==null)
			{
				DataGrid1.AllowPaging=true;
				DataGrid1.PageSize=30;
				InitialTable();
				Label1.Text = DataGrid1.PageCount.ToString() + "--1";
			}
				//以下语句专用于数据筛选
			else if(Request.QueryString["MaterielID"].ToString()!="")
			{
				// A non-empty value filters and turns off paging, so all matches show on one page.
				// An absent value and an empty value both give the paged full list.
				DataGrid1.AllowPaging=false;
				InitialTableSearch();
				Label1.Visible=false;
			}
			else
			{
				DataGrid1.AllowPaging=true;
				DataGrid1.PageSize=30;
				InitialTable();
				Label1.Text = DataGrid1.PageCount.ToString() + "--1";
			}
			// The page change is raised later in the postback, after Load, so attaching the
			// handler here is early enough.
			DataGrid1.PageIndexChanged +=new DataGridPageChangedEventHandler(DataGrid1_PageIndexChanged);
			AttatchCheckBoxEvent();
		}


		/// <summary>
		/// Runs on Init, before Page_Load binds, so DataGrid1_ItemDataBound is in place for the
		/// first row. It also gives Label1 a client double-click that calls LabelDblClick().
		/// </summary>
		private void techquery_txtFromDblData_frame_Init(object sender, System.EventArgs e)
		{
			this.DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
			this.Label1.Attributes.Add("OnDblClick","LabelDblClick()");
		}

	

		
	}
}
