/*
 * Lists materials from 物料档案_基本档案 in a grid with a checkbox column, limited to the category in
 * Session["PublicID"] and the stock flag "S" or "N" from Session["strInsDepot"], which is kept in
 * ViewState for later postbacks. The first load with a publicID query string stores the category
 * and shows everything; on postbacks Session["Event"] picks the full list, a search on
 * Session["EventArg"], or a filter built by public_filter_frame, and the key is cleared once
 * handled. Checking a row stores its material number in Session["BomID"] and posts back, after
 * which each load only emits script that sets returnValue and closes the parent window.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.Sql;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// public_main 的摘要说明。
	/// </summary>
	public class public_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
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

		//显示数据网格
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		//显示所有结果

		private void ShowAll()
		{
			//不为空，增加到ViewState
		
			string strA =null;

			// Nothing is listed until the stock flag is in Session; copying it into ViewState lets
			// ShowSearchResult and ShowFilterResult reuse it on later postbacks.
			if (Session["strInsDepot"]==null)
			{
				return ;
			}

			if (Session["strInsDepot"] != null)
			{
				strA = Session["strInsDepot"].ToString();
				this.ViewState.Add("strSelectTerm",strA);
			}
			else
			{
				if (ViewState["strSelectTerm"] != null)
				{
					strA = ViewState["strSelectTerm"].ToString();
				}
			}

			SqlCommand cmd=new SqlCommand();
			// Produces "select " followed by the four names joined with commas; the same names
			// become the grid's bound columns in public_main_Init.
			string[] szColumns=new string[]{"物料编号","物料名称","物料规格","物料序号"};
			cmd.CommandText="select "+szColumns[0];
			for(int i=1;i<=szColumns.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+szColumns[i];
			}
			if (strA=="S")
			{
				cmd.CommandText+=" from  物料档案_基本档案  where 物料分类=@PublicID and  库存='S' ";
				cmd.Parameters.Add("@PublicID",SqlDbType.NVarChar).Value=Session["PublicID"].ToString();
			}
			else if (strA=="N")
			{
				cmd.CommandText+=" from  物料档案_基本档案  where 物料分类=@PublicID and  库存='N' ";
				cmd.Parameters.Add("@PublicID",SqlDbType.NVarChar).Value=Session["PublicID"].ToString();
			}

			//检查是否已经设置排序
			if(Session["OrderField"] != null) //是否单击过列标题
			{
				// The sort expression stored in Session["OrderField"] is appended as given.
				cmd.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			cmd.Connection=sqlConnection1;
			SqlDataReader dr=cmd.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		private void ShowSearchResult()
		{
			if (ViewState["strSelectTerm"] == null)
			{
				return ;
			}
		
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			SqlDataReader dr;
			string[] szColumns=new string[]{"物料编号","物料名称","物料规格","物料序号"};
			
			cmd.CommandText="select "+szColumns[0];
			for(int i=1;i<=szColumns.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+szColumns[i];
			}
			//增加库存控制
			if (ViewState["strSelectTerm"].ToString() =="S")
			{
				cmd.CommandText+=" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='S'   ";
				cmd.Parameters.Add("@PublicID",SqlDbType.NVarChar).Value=Session["PublicID"].ToString();
			}
			else if (ViewState["strSelectTerm"].ToString() =="N")
			{
				cmd.CommandText+=" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='N'   ";
				cmd.Parameters.Add("@PublicID",SqlDbType.NVarChar).Value=Session["PublicID"].ToString();
			}
			
			// The text starts with "and", so it depends on one of the stock branches above having
			// written the where clause; each column is OR-ed against one shared parameter.
			cmd.CommandText+="and ( "+szColumns[0]+" like @EventArg ";
			for(int i=1;i<=szColumns.GetUpperBound(0);i++)
			{
				cmd.CommandText+="or "+szColumns[i]+" like @EventArg ";
			}
			cmd.CommandText+=")";
			// The search text is wrapped in wildcards, so "bolt" matches any row where any of the
			// four columns contains bolt.
			cmd.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";
			sqlConnection1.Open();
			dr=cmd.ExecuteReader();
			ShowDataGrid(dr);
			
				dr.Close();
				sqlConnection1.Close();
		}
		private void ShowFilterResult()
		{			
			if (ViewState["strSelectTerm"] == null)
			{
				return ;
			}
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			SqlDataReader dr;
			string[] szColumns=new string[]{"物料编号","物料名称","物料规格","物料序号"};
			
			cmd.CommandText="select "+szColumns[0];
			for(int i=1;i<=szColumns.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+szColumns[i];
			}
			//增加库存控制
			if (ViewState["strSelectTerm"].ToString() =="S")
			{
				cmd.CommandText+=" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='S'   ";
				cmd.Parameters.Add("@PublicID",SqlDbType.NVarChar).Value=Session["PublicID"].ToString();
			}
			else if (ViewState["strSelectTerm"].ToString() =="N")
			{
				cmd.CommandText+=" from 物料档案_基本档案 where 物料分类=@PublicID  and  库存='N'   ";
				cmd.Parameters.Add("@PublicID",SqlDbType.NVarChar).Value=Session["PublicID"].ToString();
			}

			sqlConnection1.Open();
			try
			{
				// The parentheses keep any OR connectives in the filter from escaping the category
				// and stock conditions; any failure while parsing or executing shows a generic
				// alert.
				cmd.CommandText+="and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd)+")";
				dr=cmd.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void AttatchCheckBoxEvent()
		{
			// Handlers are not kept between requests, so they are attached again on every load;
			// cell 0 holds the checkbox because public_main_Init inserts the template column at
			// index 0.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox ckBox=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				ckBox.CheckedChanged +=new EventHandler(Check_Clicked);
			}
		}
		private void Check_Clicked(object sender,EventArgs e)
		{
			CheckBox ckBox=(CheckBox)sender;
			// The checkbox sits in a TableCell inside the DataGridItem, hence two Parent steps;
			// Cells[1] is the first bound column, the material number.
			DataGridItem theSelectedRow=(DataGridItem)(ckBox.Parent.Parent );
			Session.Add("BomID",theSelectedRow.Cells[1].Text);
			// The resulting postback reaches Page_Load with BomID set, which ends the dialog.
			JSUtil.SubmitForm(this, "public_main");
		}		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Runs before any binding in this request, so it works on the rows the grid has
			// already rebuilt from view state, which lets CheckedChanged reach Check_Clicked.
			AttatchCheckBoxEvent();
			// Once a row has been chosen, every later load only emits the closing script and skips
			// loading data.
			if(Session["BomID"]!=null)
			{
				string szScript="";
				szScript+="window.returnValue='SubmitForm';\n";
				szScript+="window.parent.close()";
				JSUtil.ExecuteStartup(this,szScript);
				return;
			}
			//第一次载入页面时
			if (!IsPostBack)
			{
				//设置数据网格的列宽
				this.DataGridPro1.szColumnsWidth ="68,150,150,150,150";


				// Only a load that carries a category in the query string lists anything; without
				// one the grid stays empty.
				if (Request.QueryString["publicID"] != null)
				{
					Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].public_top");
					Session.Add("PublicID",Request.QueryString["publicID"].ToString());
					ShowAll();
				}
			}
			else
			{
				if (Session["Event"] != null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":							
							ShowAll();
							// Clearing the key keeps later postbacks, such as checkbox clicks,
							// from rerunning the same query.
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
						default:
							break;
					}
				}
			}
		}		

		private void public_main_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			// Columns are added on every request, postbacks included, so the grid can rebuild its
			// rows and checkboxes before Page_Load attaches handlers.
			string[] szColumns=new string[]{"物料编号","物料名称","物料规格","物料序号"};
			DataGridPro1.bAllowSelection=false;
			//添加数据列
			for(int i=0;i<=szColumns.GetUpperBound(0);i++)
			{
				BoundColumn column=new BoundColumn();
				column.HeaderText=szColumns[i];
				column.DataField=szColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
			//在首列添加选择框
			TemplateColumn checkColumn=new TemplateColumn();
			checkColumn.HeaderText="是否选择";
			checkColumn.ItemTemplate=new TemplateCheckBox();
			// Inserted after the bound columns, pushing them to indexes 1 to 4; this gives five
			// columns, matching the five widths set in Page_Load.
			DataGridPro1.theDataGrid.Columns.AddAt(0,checkColumn);
		}

		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				// AutoPostBack makes each check post back immediately, which raises
				// CheckedChanged; the fixed ID is repeated in every row.
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}
	}
}
