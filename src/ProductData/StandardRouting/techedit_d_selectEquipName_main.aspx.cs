/*
 * Shows equipment rows in a grid with a check box column and returns the row the user ticks to the
 * opening window. Init builds the columns from the field list in Session under ShowFields_Equip,
 * resetting that list and the sort field on the first request. Page_Load then fills the grid
 * either from the EquipID query string or from a pending Session xEvent of ShowAll, Search or
 * Filter. It finally hooks each row check box to Check_Clicked, which stores the chosen row's
 * first field in Session under SelectEquip.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_d_selectEquipName_main.
	/// </summary>
	public class techedit_d_selectEquipName_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each query method opens this shared connection just before executing and closes it after
		/// reading the results.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowDataGrid(SqlDataReader dreader)
		{
			//给pager2中的datagrid进行赋值.
			DataGridPro1.DataSource=dreader;
			// Binding reads rows from the open reader, so callers close the reader and connection
			// only after this returns.
			DataGridPro1.DataBind();
		}

		private void ShowPart()
		{		
			SqlCommand vr_cmdSearch=new SqlCommand();
			vr_cmdSearch.Connection=sqlConnection1;
			vr_cmdSearch.CommandText="select * from 工艺路线_生产设备 ";
			// Page_Load has already checked that EquipID is present. An empty value matches all
			// rows, otherwise it is a prefix: EquipID=AB searches LIKE 'AB%'.
			if (Request.QueryString["EquipID"].ToString().Length==0)
			{
                vr_cmdSearch.CommandText += "  where 生产设备编号 LIKE  '%' ";				
			}
			else//搜索某个编号的字段
			{
				vr_cmdSearch.CommandText +=" where 生产设备编号 LIKE @EquipID";
				vr_cmdSearch.Parameters.Add(new SqlParameter("@EquipID",Request.QueryString["EquipID"].ToString()+"%"));
			}			
			sqlConnection1.Open();
			SqlDataReader vr_drSearch;
			try
			{					
				vr_drSearch=vr_cmdSearch.ExecuteReader();
			}
			catch
			{
				brametra.JSUtil.Alert(this,"筛选字符串格式错误！");
				return ;
			}//end try
			//结果显示出来
			ShowDataGrid(vr_drSearch);
			vr_drSearch.Close();	
			sqlConnection1.Close();
		}

		private void Check_Clicked(object sender,EventArgs e)
		{
			CheckBox ckSet;
			// Rows are scanned in order and only the first ticked box is acted on, after a tick
			// posts back and raises CheckedChanged.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
			{				
				 ckSet=(CheckBox)(DataGridPro1.theDataGrid.Items[i].Cells[0]).Controls[0];
				if (ckSet.Checked) 
				{
					// Cells[1] is the first bound column after the check box column, which Init
					// fills from the first display field.
					Session.Add("SelectEquip",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());
					//add返回值到父框架（父框架再刷新）
					brametra.JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					brametra.JSUtil.CloseWindow(this);
					return;
				}
			}//end for
		}

		private void AttatchCheckBoxEvent()
		{
			CheckBox ckSet;
		
			// Event handlers are wired in code on each request, so this runs on every load after
			// the grid is filled, or a tick would reach no handler.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
			{				
				ckSet=(CheckBox)(DataGridPro1.theDataGrid.Items[i].Cells[0]).Controls[0];
				ckSet.CheckedChanged+=new EventHandler(Check_Clicked);
			}//end for
		}

		private void ShowSearchResult()
		{
			SqlCommand vr_cmdSearch=new SqlCommand();
			vr_cmdSearch.Connection=sqlConnection1;
			if (Session["ShowFields_Equip"]==null)
			{
				brametra.JSUtil.Alert(this,"显示字段为空！");
				return ;				
			}
            			
			// Element 0 starts the select list and the remaining elements are comma-joined after
			// it.
			string[] arr_ShowFields=(string[])Session["ShowFields_Equip"];
			vr_cmdSearch.CommandText="select "+arr_ShowFields[0];
			for (int i=1;i<=arr_ShowFields.GetUpperBound(0);i++)
			{
				vr_cmdSearch.CommandText =vr_cmdSearch.CommandText +","+arr_ShowFields[i];
			}
			vr_cmdSearch.CommandText +=" from 工艺路线_生产设备 ";

            // Every display field is tested against the same parameter, joined with or. For
            // example, fields A and B with argument x give where A like @SearchArg or B like
            // @SearchArg, with @SearchArg set to %x%.
            vr_cmdSearch.CommandText+="where "+arr_ShowFields[0] +" like @SearchArg ";
			for (int i=1;i<=arr_ShowFields.GetUpperBound(0);i++)
			{
               	vr_cmdSearch.CommandText +="or "+arr_ShowFields[i] +" like @SearchArg ";
			}//end for 
			// xEventArg holds the search text stored by the page that set the Search event.
			vr_cmdSearch.Parameters.Add(new SqlParameter("@SearchArg","%"+Session["xEventArg"].ToString()+"%"));
			if (Session["OrderField"]!=null)
			{
				// OrderField is appended as raw column text, and Init sets it to the first display
				// field.
				vr_cmdSearch.CommandText +=" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader vr_drSearch;
				vr_drSearch=vr_cmdSearch.ExecuteReader();
			//结果显示出来
			ShowDataGrid(vr_drSearch);
			vr_drSearch.Close();	
			sqlConnection1.Close();
		}
        
		private void ShowAll()
		{
			string[] arr_ShowFields;
			SqlCommand vr_cmdSearch=new SqlCommand();
			if (Session["ShowFields_Equip"]==null)
			{
				brametra.JSUtil.Alert(this,"显示字段为空！");
				return ;				
			}
			arr_ShowFields=(string[])Session["ShowFields_Equip"];
			// The select list is built the same way as in ShowSearchResult, but no where part
			// follows.
			vr_cmdSearch.CommandText="select "+arr_ShowFields[0];
			for (int i=1;i<=arr_ShowFields.GetUpperBound(0);i++)
			{
				vr_cmdSearch.CommandText =vr_cmdSearch.CommandText +","+arr_ShowFields[i];
			}
			vr_cmdSearch.CommandText +=" from 工艺路线_生产设备 ";
			if (Session["OrderField"]!=null)
			{
				vr_cmdSearch.CommandText +=" order by "+Session["OrderField"].ToString();
			}//end if
			sqlConnection1.Open();
			// The connection is assigned after Open here, which works because it only has to be
			// set before ExecuteReader.
			vr_cmdSearch.Connection=sqlConnection1;
			SqlDataReader vr_drSearch=vr_cmdSearch.ExecuteReader();
			//不进行加载时的其它参数配置
			ShowDataGrid(vr_drSearch);
			vr_drSearch.Close();	
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{			
			SqlCommand vr_cmdSearch=new SqlCommand();
			vr_cmdSearch.Connection=sqlConnection1;
			if (Session["ShowFields_Equip"]==null)
			{
				brametra.JSUtil.Alert(this,"显示字段为空！");
				return ;				
			}
			string[] arr_ShowFields=(string[])Session["ShowFields_Equip"];
			vr_cmdSearch.CommandText="select "+arr_ShowFields[0];
			for (int i=1;i<=arr_ShowFields.GetUpperBound(0);i++)
			{
				vr_cmdSearch.CommandText =vr_cmdSearch.CommandText +","+arr_ShowFields[i];
			}
			vr_cmdSearch.CommandText +=" from 工艺路线_生产设备 ";
            // The clause stored by the filter window goes through DBUtil.ParameterizeFilter
            // together with the command, and the result follows where.
            vr_cmdSearch.CommandText +="where " + DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(),vr_cmdSearch);//附加上筛选条件
			if (Session["OrderField"]!=null)
			{
				vr_cmdSearch.CommandText +=" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();

			SqlDataReader vr_drSearch;
			try
			{					
				vr_drSearch=vr_cmdSearch.ExecuteReader();
			}
			catch
			{
				brametra.JSUtil.Alert(this,"筛选字符串格式错误！");				
				return ;
			}//end try
			//结果显示出来
			ShowDataGrid(vr_drSearch);
			vr_drSearch.Close();	
			sqlConnection1.Close();
		}
		#region 事件处理

		private void Page_Load (object sender, EventArgs e)
		{
			// 在此处放置向页面添加的用户代码
			if ((Session["uid"]==null)||(Session["uid"].ToString() == ""))//显然没有登录,
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
				
			// Only the first request that carries EquipID runs ShowPart, which can then read that
			// key without another null check.
			if (!IsPostBack&&Request.QueryString["EquipID"]!=null)//取得数据表查询字符串
			{
				//显示出第一部分来
				ShowPart();
			}


			//不要在其它事件下进行查询，否则选择时，前面会清除掉			
			if(Session["xEvent"]!=null)
			{
				// Each case clears xEvent after running, so the query runs only on the first load
				// after another page sets it, and later postbacks such as a check box tick do not
				// repeat it.
				switch (Session["xEvent"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["xEvent"]=null;//清除此事件
						break;
					case "Search":
						ShowSearchResult();
						Session["xEvent"]=null;//清除此事件
						break;
					case "Filter":
						ShowFilterResult();
						Session["xEvent"]=null;//清除此事件
						break;
					default:
						break;
				}//end switch
			}//end if
			//把checkbox事件附加到事件中
			AttatchCheckBoxEvent();
		}


		#region Web 窗体设计器生成的代码

		override protected void OnInit (EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent ();
			base.OnInit (e);
		}

		private void InitializeComponent ()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			// The Init handler is registered in OnInit before base.OnInit raises Init, so column
			// setup still runs in the same request.
			this.Init += new System.EventHandler(this.techedit_d_selectEquipName_main_Init);

		}
		#endregion
		#endregion

		private void techedit_d_selectEquipName_main_Init(object sender, System.EventArgs e)
		{
			//先加入选择字段
			TemplateColumn tmpCol=new TemplateColumn();
			tmpCol.HeaderText="选择";			
			tmpCol.ItemTemplate=new TemplateCheckBox();
			// The column is inserted at index 0 so the check box sits in Cells[0] and bound fields
			// start at Cells[1], as Check_Clicked and AttatchCheckBoxEvent expect.
			DataGridPro1.theDataGrid.Columns.AddAt(0,tmpCol);

			//必须都是同样格式的控件下进行设置，第一次的话则如下控制
			if (!IsPostBack)
			{
				//重设显示字段，以下是对所有字段进行搜索			
				Session.Remove("ShowFields_Equip");
				Session.Remove("OrderField");
                // These are the default display fields, and the first also becomes the sort field.
                string[] strShowFields=new string[]{"生产设备编号","生产设备名称","生产设备规格","设备分类"};
				Session.Add("ShowFields_Equip",strShowFields);
	
				Session.Add("OrderField",strShowFields[0]);
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}

			// Bound columns are added on every request from whatever list Session holds. When the
			// list is missing, only the check box column exists.
			string[] arr_ShowFields=(string[])Session["ShowFields_Equip"];
			if (arr_ShowFields!=null)
			for (int i=0;i<=arr_ShowFields.GetUpperBound(0);i++)
			{
                System.Web.UI.WebControls.BoundColumn column=new BoundColumn();
				column.HeaderText=arr_ShowFields[i];
				column.DataField=arr_ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(column);			
			}
		}

		/// <summary>
		/// DataGrid选择自定义控件类
		/// </summary>		
		private class TemplateCheckBox: ITemplate
		{	
			/// <summary>
			/// 声明checkBox控件，用来控制CheckBox事件
			/// </summary>
			public CheckBox ckSet;
		
			/// <summary>
			/// 依次定义列中的每一行
			/// </summary>
			/// <param name="container"></param>
			public void InstantiateIn(System.Web.UI.Control container)
			{
				//定义CheckBox对象ckSet对象
				ckSet=new CheckBox();
				// Every row uses the same ID, and the grid item containing each box keeps the
				// client names distinct.
				ckSet.ID="ckSet";
				// AutoPostBack makes a tick post back at once, so CheckedChanged, wired by
				// AttatchCheckBoxEvent, calls Check_Clicked.
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}
			
	}
}
