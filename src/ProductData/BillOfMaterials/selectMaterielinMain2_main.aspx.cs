/*
 * Lists materials from 物料档案_基本档案 in a DataGridPro with a check-box column and returns the code of
 * the row the user ticks. The Init handler adds the check-box column, then one bound column per
 * name in session "ShowFields_txtDbl", and resets that list to four fields on the first request.
 * Page_Load loads rows for the category in the xID query string, or for a pending session "xEvent"
 * (ShowAll, Search or Filter) set by the search and filter frames, and clears the event once it
 * has run. Finally every row's check box is hooked to Check_Clicked.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// selectMaterielinMain2_main 的摘要说明。
	/// </summary>
	public class selectMaterielinMain2_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//数据库连接
		System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//绑定表格
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The grid binds straight from the open reader, so callers keep the connection open
			// until DataBind returns and close it afterward.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		//显示物料
		private void ShowPart()
		{
			SqlCommand xCommand=new SqlCommand();
			xCommand.Connection=sqlConnection1;
			xCommand.CommandText="select * from 物料档案_基本档案 ";
			// An empty xID selects every row, including those with no 物料分类. Otherwise the code is
			// passed as a parameter with a trailing %, so category 01 also matches subcategories
			// such as 0101.
			if (base.Request.QueryString["xID"].ToString().Length==0)
			{
				xCommand.CommandText+="  where 物料分类 LIKE  '%' or 物料分类 IS NULL ";
			}
			else
			{
				xCommand.CommandText+=" where 物料分类 LIKE @xID";
				xCommand.Parameters.Add(new SqlParameter("@xID",base.Request.QueryString["xID"].ToString()+"%"));
			}

			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader=xCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		//选择列单击事件
		private void Check_Clicked(object sender, System.EventArgs e)
		{			
			// Only the first ticked row counts: its cell 1 holds the first bound field, 物料编号 by
			// default, and that value is stored in "SelectMaterielinMain2" before the window
			// closes with returnValue "SubmitForm".
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox cb=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if (cb.Checked==true)
				{
					Session.Add("SelectMaterielinMain2",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
					break;
				}
			}
		}
		//绑定选择列单击事件
		private void AttatchCheckBoxEvent()
		{
			// Event handlers do not persist between requests, so they are reattached on every
			// load; each check box posts back as soon as it is ticked and raises CheckedChanged.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox cb=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				cb.CheckedChanged+=new EventHandler(Check_Clicked);
			}
		}
		//查找指定字段包含关键词的所有记录
		private void ShowSearchResult()
		{
			SqlCommand xCommand=new SqlCommand();
			xCommand.Connection=sqlConnection1;
			// The field list must be in session before a query can be built; without it the user
			// is alerted and nothing is bound.
			if (Session["ShowFields_txtDbl"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] showFieldsArray=(string[] )Session["ShowFields_txtDbl"];
			// Fields are joined with commas, e.g. {物料编号,物料名称} gives "select 物料编号,物料名称".
			xCommand.CommandText="select "+showFieldsArray[0];
			for (int i=1;i<=showFieldsArray.GetUpperBound(0);i++)
			{
				xCommand.CommandText=xCommand.CommandText+","+showFieldsArray[i];	
			}
			xCommand.CommandText+=" from 物料档案_基本档案 ";
			// Each shown field gets a LIKE '%term%' test, joined by or, so a row matches when any
			// shown field contains the term; the search frame has already doubled the term's
			// quotes.
			xCommand.CommandText=xCommand.CommandText+"where "+showFieldsArray[0]+" like '%"+Session["xEventArg"].ToString()+"%' ";
			for (int i=1;i<=showFieldsArray.GetUpperBound(0);i++)
			{
				xCommand.CommandText=xCommand.CommandText+"or "+showFieldsArray[i]+" like '%"+Session["xEventArg"].ToString()+"%' ";
			}
			// The first request sets OrderField to the first field, so results sort by 物料编号 unless
			// the session value changes.
			if (Session["OrderField"]!=null)
			{
				xCommand.CommandText=xCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader=xCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		//显示所有记录
		private void ShowAll()
		{
			if (Session["ShowFields_txtDbl"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}			
			string[] showFieldsArray=(string[] )Session["ShowFields_txtDbl"];
			SqlCommand xCommand=new SqlCommand();
			xCommand.CommandText="select "+showFieldsArray[0];
			for (int i=1;i<=showFieldsArray.GetUpperBound(0);i++)
			{
				xCommand.CommandText=xCommand.CommandText+","+showFieldsArray[i];		
			}
			xCommand.CommandText+=" from 物料档案_基本档案 ";
			if (Session["OrderField"]!=null)
			{
				xCommand.CommandText=xCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			xCommand.Connection=sqlConnection1;
			SqlDataReader dreader=xCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		//显示Filter结果
		private void ShowFilterResult()
		{

			SqlCommand xCommand=new SqlCommand();
			xCommand.Connection=sqlConnection1;
			if (Session["ShowFields_txtDbl"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] showFieldsArray=(string[] )Session["ShowFields_txtDbl"];
			xCommand.CommandText="select "+showFieldsArray[0];
			for (int i=1;i<=showFieldsArray.GetUpperBound(0);i++)
			{
				xCommand.CommandText=xCommand.CommandText+","+showFieldsArray[i];		
			}
			xCommand.CommandText+=" from 物料档案_基本档案 ";
			// xEventArg holds the whole condition text built and test-run by the filter frame, and
			// it is appended as the WHERE clause unchanged.
			xCommand.CommandText=xCommand.CommandText+ "where "+Session["xEventArg"].ToString();
			if (Session["OrderField"]!=null)
			{
				xCommand.CommandText=xCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader=xCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The category listing runs only on the first request, and only when the link supplied
			// xID.
			if (!IsPostBack&&Request.QueryString["xID"]!=null)
			{
				ShowPart();
			}
			// A handled event is cleared so a later postback does not repeat it; an event name not
			// listed here stays in session.
			if (Session["xEvent"]!=null)
			{
				switch (Session["xEvent"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["xEvent"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["xEvent"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["xEvent"]=null;
						break;
				}
			}
			// Attaching last means the handlers land on the rows that exist after any binding done
			// above.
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
			this.Init += new System.EventHandler(this.selectMaterielinMain2_main_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added during Init on every request, before view state is restored, so the
		/// grid rebuilds the same layout each time. The check-box column must stay at index 0
		/// because Check_Clicked and AttatchCheckBoxEvent read Cells[0].
		/// </summary>
		private void selectMaterielinMain2_main_Init(object sender, System.EventArgs e)
		{
			//添加可选列属性("选择"列,物料代码，物料名称，物料规格)
			TemplateColumn tCol=new TemplateColumn();
			tCol.HeaderText="选择";
			tCol.ItemTemplate=new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(0,tCol);
			// On the first request the session field list and sort field are reset to the four
			// default fields, sorted by the first.
			if (!IsPostBack)
			{
				Session.Remove("ShowFields_txtDbl");
				Session.Remove("OrderField");
				String[] Fields=new String[]{"物料编号","物料名称","物料规格","物料序号"};
				Session.Add("ShowFields_txtDbl",Fields);
				Session.Add("OrderField",Fields[0]);
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			string[] showFieldsArray=(string[] )Session["ShowFields_txtDbl"];
			//绑定属性表格配置
			for (int i=0;showFieldsArray!=null && i<=showFieldsArray.GetUpperBound(0);i++)
			{
				// Header and data field are the same column name, so the names in the list must
				// match columns of the query result.
				BoundColumn bCol=new BoundColumn();
				bCol.HeaderText=showFieldsArray[i];
				bCol.DataField=showFieldsArray[i];
				DataGridPro1.theDataGrid.Columns.Add(bCol);
			}
			//不允许行选择高亮
			DataGridPro1.bAllowSelection=false;
		}

		//选择列模板
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;

			public void InstantiateIn(Control container)
			{
				// Each row gets a new CheckBox with the fixed ID ckSet, and ticking it submits the
				// page at once.
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}
	}
}
