/*
 * Shows material records in a grid whose first column holds a check box, so the user can pick one
 * record in a popup window. Init builds the columns on every request from
 * Session["ShowFields_txtDbl"], seeding that array and Session["OrderField"] on the first request.
 * Page_Load fills the grid from the xID query string on the first request, or by the operation
 * named in Session["xEvent"] (ShowAll, Search or Filter), and clears xEvent once the operation has
 * been handled. Check-box handlers are attached on every load; checking a row stores its first
 * bound cell in Session["OKOK"] and closes the window.
 */
using System;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_c_txtDbl_main 的摘要说明。
	/// </summary>
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Configuration;

	public class techedit_c_txtDbl_main1 : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Each grid row calls InstantiateIn and gets its own auto-postback check box; the ckSet
		/// field only refers to the most recently created one.
		/// </summary>
		private class TemplateCheckBox : System.Web.UI.ITemplate
		{
			//声明一个变量来存储引用的CheckBox
			public System.Web.UI.WebControls.CheckBox ckSet;

			//重写ITemplate实现方法
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet = new System.Web.UI.WebControls.CheckBox();
				ckSet.ID = "ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// The grid binds straight to an open reader, so callers keep the connection open until
		/// this returns and close it afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;

			DataGridPro1.DataBind();
			
		}

		private void ShowPart()
		{	
		
			SqlCommand q2=new SqlCommand();
			q2.Connection=sqlConnection1;
			q2.CommandText = "select * from 物料档案_基本档案 ";
			// With an empty xID, LIKE '%' matches every non-null category and IS NULL adds the
			// rest, so all rows show; otherwise xID is a prefix, e.g. 12 becomes 12%.
			if(Request.QueryString["xID"].ToString().Length==0)
			{
				q2.CommandText+= "  where 物料分类 LIKE  '%' or 物料分类 IS NULL ";
			}
			else
			{
				q2.CommandText+= " where 物料分类 LIKE @xID";
				q2.Parameters.Add(new SqlParameter("@xID",Request.QueryString["xID"].ToString()+"%"));


			}

			sqlConnection1.Open();
			SqlDataReader drQueryResult;
			try
			{
		
				drQueryResult=q2.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(drQueryResult);
			drQueryResult.Close();
			sqlConnection1.Close();

		}

				

		/// <summary>
		/// Rows are scanned in order and the first checked one wins; Cells[1] is the first bound
		/// column because the check-box column sits at index 0.
		/// </summary>
		private void Check_Clicked(object sender, System.EventArgs e)   //挨着单机选择checkbox
		{
			CheckBox chkItem;
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				chkItem=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(chkItem.Checked)
					{
					
					
						Session.Add("OKOK",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
						JSUtil.CloseWindow(this);
					return;
				}
			}		   
		}
		
		/// <summary>
		/// This runs on every request because event handlers are not kept across postbacks;
		/// CheckedChanged is raised after Load, so attaching it here is early enough.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			CheckBox chkItem;
			
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				chkItem=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				chkItem.CheckedChanged += new System.EventHandler(Check_Clicked);		
			}
		}


		private void ShowSearchResult()
		{
			SqlCommand q2=new SqlCommand();
			q2.Connection=sqlConnection1;
			
			if ( Session["ShowFields_txtDbl"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");	
				return;
	
			}
			
			// The array gives the select list in order, e.g. {A,B,C} yields select A,B,C.
			string []ShowFields = ((string [])Session["ShowFields_txtDbl"]);
		
			
			q2.CommandText = "select "+ ShowFields[0];

			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
				q2.CommandText=q2.CommandText+","+ShowFields[i];
			q2.CommandText =q2.CommandText +" from 物料档案_基本档案 ";
			// Every shown field is matched against the same parameter and joined with OR, so
			// search text ab matches %ab% in any of the columns.
			q2.CommandText +="where "+ShowFields[0]+" like @xEventArg ";

			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
				q2.CommandText +="or "+ShowFields[i]+" like @xEventArg ";
			q2.Parameters.Add(new SqlParameter("@xEventArg","%"+Session["xEventArg"].ToString()+"%"));
			

			// OrderField is appended as it is; on the first request Init sets it to the first
			// shown field.
			if(Session["OrderField"]!=null)
			{
				q2.CommandText+=" order by "+ Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader drQueryResult;
			drQueryResult=q2.ExecuteReader();
			ShowDataGrid(drQueryResult);
			drQueryResult.Close();
			sqlConnection1.Close();
		}

		private void ShowAll()
		{
			SqlCommand q2=new SqlCommand();
		
			if ( Session["ShowFields_txtDbl"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");	
				return;	
			}
			
			string []ShowFields = ((string [])Session["ShowFields_txtDbl"]);
		
			
			// Uses the same column list as the search, with no where clause, so every row is
			// returned.
			q2.CommandText = "select "+ ShowFields[0];

			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
				q2.CommandText=q2.CommandText+","+ShowFields[i];
			q2.CommandText =q2.CommandText +" from 物料档案_基本档案 ";

			if(Session["OrderField"]!=null)
			{
				q2.CommandText+=" order by "+ Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			
			q2.Connection=sqlConnection1;
			SqlDataReader drQueryResult;
			drQueryResult=q2.ExecuteReader();
			ShowDataGrid(drQueryResult);
			drQueryResult.Close();
			sqlConnection1.Close();

		}

		private void ShowFilterResult()
		{
			SqlCommand q2=new SqlCommand();
			q2.Connection=sqlConnection1;
			
			if ( Session["ShowFields_txtDbl"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");	
				return;
	
			}
			
			string []ShowFields = ((string [])Session["ShowFields_txtDbl"]);
		
			
			q2.CommandText = "select "+ ShowFields[0];

			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
				q2.CommandText=q2.CommandText+","+ShowFields[i];
			q2.CommandText =q2.CommandText +" from 物料档案_基本档案 ";

			// The filter frame already ran this clause through the same ParameterizeFilter call
			// when it validated it, so both pages build the same query text.
			q2.CommandText=q2.CommandText+"where "+DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(),q2);

			if(Session["OrderField"]!=null)
			{
				q2.CommandText+=" order by "+ Session["OrderField"].ToString();
			}
			
		
			
			sqlConnection1.Open();
			SqlDataReader drQueryResult;
			try
			{
				
				drQueryResult=q2.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(drQueryResult);
			drQueryResult.Close();
			sqlConnection1.Close();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
			 	Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			
			// The xID listing runs only on the first request; on postbacks the grid keeps what it
			// last showed.
			if(!IsPostBack && Request.QueryString["xID"]!=null)
			{
				ShowPart();
			}
			
			// Each handled event is reset to null so that a later load does not repeat it; any
			// unrecognised value is left in Session.
			if(Session["xEvent"]!=null)      
			{
			switch(Session["xEvent"].ToString())
			{
				case "ShowAll":
				{
					ShowAll();
					Session["xEvent"]=null;

						
				}break;
				case "Search":
				{
					ShowSearchResult();
					Session["xEvent"]=null;
					
				}break;
				case"Filter":
				{
					ShowFilterResult();
					Session["xEvent"]=null;
						
				}break;
				default:break;
			
			}
			}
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
			this.Init += new System.EventHandler(this.techedit_c_txtDbl_main1_Init);

		}
		#endregion

		/// <summary>
		/// Columns added in code are not persisted, so they are rebuilt on every Init; the
		/// check-box column is inserted at index 0, ahead of the bound columns.
		/// </summary>
		private void techedit_c_txtDbl_main1_Init(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			System.Web.UI.WebControls.TemplateColumn imgbc = new System.Web.UI.WebControls.TemplateColumn();
			imgbc.HeaderText="选择";
			imgbc.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid .Columns.AddAt(0,imgbc); //插入第一列

	
			System.Web.UI.WebControls.BoundColumn col ;
			if(!IsPostBack)
			{
				// The first request resets the session lists, so it always starts with the four
				// default fields ordered by the first one.
				Session.Remove("ShowFields_txtDbl");
				Session.Remove("OrderField");

				string [] Fields={"物料编号","物料名称","物料规格","物料序号"};
				Session.Add("ShowFields_txtDbl",Fields);
				Session.Add("OrderField",Fields[0]);
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}	
			// On postbacks this depends on Session still holding the string array stored above.
			string []ShowFields = ((string [])Session["ShowFields_txtDbl"]);
			for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				 col = new System.Web.UI.WebControls.BoundColumn();
				col.HeaderText = ShowFields[i];
				col.DataField = ShowFields[i];
			DataGridPro1.theDataGrid .Columns.Add(col);
			}

			DataGridPro1.bAllowSelection=false;
	
		}
	}
}
