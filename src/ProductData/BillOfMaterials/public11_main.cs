/*
 * Lists rows of one table for the category in Session["PublicID"], restricted to fixed flag
 * values, in a DataGridPro grid whose first column holds a checkbox per row. Init rebuilds the
 * grid's columns on every request, then Page_Load checks the login, reattaches the checkbox
 * handlers and either loads the grid or dispatches on Session["Event"] to a show-all, search or
 * filter query. Each query method opens the shared connection, binds the grid to a live reader and
 * then closes both. Ticking a checkbox stores that row's first data cell in Session["BomID1"] and
 * resubmits, so the following load emits script that closes the parent window instead of showing
 * data.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Web.UI;

namespace brametra.ProductData.BillOfMaterials
{
	public class public11_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by the three query methods, each of which opens it for a single reader and closes
		/// it afterwards.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Binds straight to the open reader, so callers must close the reader and the connection
		/// only after this returns.
		/// </summary>
		void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		
		void ShowAll()
		{
			string[] Selection=
			{"物料编号","物料名称","物料规格","物料序号"};
			SqlCommand icom=new SqlCommand();
			icom.CommandText="select "+Selection[0];
			// GetUpperBound(0) is 3 for the four names, so columns 1 to 3 are appended after the
			// first, giving "select a,b,c,d".
			for(int i=1;i<=Selection.GetUpperBound(0);i++)
			{
				icom.CommandText=icom.CommandText+","+Selection[i];
			}
			icom.CommandText +=" from  物料档案_基本档案  where 物料分类=@PublicID  and  库存='S' and  控制='C' and  购制='M'";
			// Session["PublicID"] must already hold a value, otherwise ToString throws.
			icom.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			if(Session["OrderField"]!=null)
			{
				icom.CommandText=icom.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			icom.Connection=sqlConnection1;
			SqlDataReader dreader=icom.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		void ShowSearchResult()
		{
			SqlCommand icom=new SqlCommand();
			icom.Connection=sqlConnection1;			
			string[] Selection=
			{"物料编号","物料名称","物料规格","物料序号"};
			icom.CommandText="select "+Selection[0];
			for(int i=1;i<=Selection.GetUpperBound(0);i++)
			{
				icom.CommandText=icom.CommandText+","+Selection[i];
			}
			icom.CommandText +=" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='S' and  控制='C' and  购制='M'";
			icom.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			// The term is wrapped in % so it matches anywhere in a value; "12" becomes "%12%".
			icom.Parameters.Add(new SqlParameter("@SearchArg","%"+Session["EventArg"].ToString()+"%"));
			// The four columns are ORed against the same parameter, so a row matches if any one
			// column contains the term.
			icom.CommandText=icom.CommandText+"and ( "+Selection[0]+" like @SearchArg ";
			for(int i=1;i<=Selection.GetUpperBound(0);i++)
			{
				icom.CommandText=icom.CommandText+"or "+Selection[i]+" like @SearchArg ";
			}
			icom.CommandText=icom.CommandText+")";
			if(Session["OrderField"]!=null)
			{
				icom.CommandText=icom.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader=icom.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		void ShowFilterResult()
		{
			SqlCommand icom=new SqlCommand();
			icom.Connection=sqlConnection1;			
			string[] Selection=
			{"物料编号","物料名称","物料规格","物料序号"};
			icom.CommandText="select "+Selection[0];
			for(int i=1;i<=Selection.GetUpperBound(0);i++)
			{
				icom.CommandText=icom.CommandText+","+Selection[i];
			}
			icom.CommandText +=" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='S' and  控制='C' and  购制='M'";
			icom.Parameters.Add(new SqlParameter("@PublicID",Session["PublicID"].ToString()));
			SqlDataReader dreader;
			try
			{
				// DBUtil.ParameterizeFilter receives the command along with the session text, and
				// its result is placed inside the parentheses.
				icom.CommandText=icom.CommandText+"and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),icom)+")";
				if(Session["OrderField"]!=null)
				{
					icom.CommandText=icom.CommandText+" order by "+Session["OrderField"].ToString();
				}
				sqlConnection1.Open();
				dreader=icom.ExecuteReader();
			}
			catch
			{
				// Any failure while building or running the query lands here, so an alert is shown
				// and the grid keeps its previous contents; Close does nothing on a connection
				// that is not open.
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		void AttatchCheckBoxEvent()
		{
			// Handlers are not kept between requests, so they are wired again on each load; the
			// checkbox is Controls[0] of cell 0 because the template column sits at index 0.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox ck=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				ck.CheckedChanged+=new EventHandler(Check_Clicked);
			}
		}

class TemplateCheckBox:ITemplate{
    public CheckBox ckSet;
    public void InstantiateIn(Control container){   
   	// ckSet ends up referring to the last checkbox created.
   	ckSet=new CheckBox();
    	ckSet.ID="ckSet";
    	ckSet.AutoPostBack=true;
    	container.Controls.Add(ckSet);
    }   
    
}
		void Check_Clicked(object sender,EventArgs e)
		{		
			CheckBox ckSet=(CheckBox)sender;
			// The checkbox's parent is its table cell, and that cell's parent is the grid row;
			// Cells[1] is the first bound column.
			DataGridItem dgItem=(DataGridItem)ckSet.Parent.Parent;		
 			Session.Add("BomID1",dgItem.Cells[1].Text);
			JSUtil.SubmitForm(this,"public1_main");
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			
			AttatchCheckBoxEvent();

			// Once a row has been chosen, every load returns 'SubmitForm' to the opener and skips
			// the grid.
			if(Session["BomID1"]!=null)
			{
				string strFormAction="";
				strFormAction+="window.returnValue='SubmitForm';\n";
				strFormAction+="window.parent.close()";
				JSUtil.ExecuteStartup(this,strFormAction);
				
				return;
			}

			if(!IsPostBack)
			{
				// Five widths: the checkbox column plus the four data columns.
				DataGridPro1.szColumnsWidth="68,150,150,150,150";
				if(Request.QueryString["publicID"]!=null)
				{
					Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].public1_top");
					Session.Add("PublicID",Request.QueryString["publicID"].ToString());
					ShowAll();
				}
				return;
			}
			// Event is cleared after it is handled so that later postbacks, such as a checkbox
			// click, do not rerun the query; unknown values are left in place.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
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
			this.ID="public1_main";
			this.Load += new System.EventHandler(this.Page_Load);
					this.Init += new System.EventHandler(this.public1_main_Init);
		}

/// <summary>
/// Runs on postbacks too, so the columns exist again before view state restores the rows.
/// </summary>
private void public1_main_Init(object sender, System.EventArgs e) {
	if (!IsPostBack) {
	    this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
	}
	this.DataGridPro1.bAllowSelection = false;
	BoundColumn nbc;
	string[] Columns = new string[4];
	Columns[0] = "物料编号";
	Columns[1] = "物料名称";
	Columns[2] = "物料规格";
	Columns[3] = "物料序号";
	for (int r = 0; r <= Columns.GetUpperBound(0); r++) {
	    nbc = new BoundColumn();
	    nbc.HeaderText = Columns[r];
	    nbc.DataField = Columns[r];
	    this.DataGridPro1.theDataGrid.Columns.Add(nbc);
	}
	TemplateColumn tc = new TemplateColumn();
	tc.HeaderText = "是否选择";
	tc.ItemTemplate = new TemplateCheckBox();
	// AddAt(0) puts the checkbox column first and shifts the bound columns to indexes 1 to 4.
	this.DataGridPro1.theDataGrid.Columns.AddAt(0, tc);
}		
		#endregion
	}
}
