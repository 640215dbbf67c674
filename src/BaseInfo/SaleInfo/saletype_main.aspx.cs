/*
 * Main grid page for 销售订单_销售类型. Init stores the field lists in session on first entry and rebuilds
 * the grid's bound columns from Session["ShowFields"] on every request. Page_Load hooks the
 * selection and row-binding events and shows all rows at first. On later postbacks it dispatches
 * on Session["Event"], set by the popup pages, to ShowAll, Search, Filter, Print or Output. The
 * three queries join 仓储库存_收发类型 on the 收发类型 id and sort by Session["OrderField"] when it is
 * present.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// saletype_main 的摘要说明。
	/// </summary>
	public class saletype_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// DataGridPro控件数据绑定以及设置DataGridPro控件的显示
		/// </summary>
		private void ShowDataGrid( SqlDataReader dreader )
		{		
			//数据绑定
			DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();
		}//ShowDataGrid

		/// <summary>
		/// 显示所有销售类型
		/// </summary>
		private void ShowAll()
		{
			// Only the presence of ShowFields is checked; the selected columns come from the fixed
			// array below.
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}


			//显示字段
			string[] show_fields;
				
				
			show_fields=new string[4];
			show_fields[0]="销售订单_销售类型.类型编号 as 类型编号";
			show_fields[1]=" 销售订单_销售类型.类型名称  as 类型名称";
			// Shows 收发类型 as the id, a comma and the joined type's name, for example "01,Retail".
			show_fields[2]="销售订单_销售类型.收发类型 +','+ 仓储库存_收发类型.类型名称  as 收发类型";
			show_fields[3]="默认值";
					
			SqlCommand spCmd=new SqlCommand();
			spCmd.CommandText+="select  "+show_fields[0];
			
			// GetUpperBound(0) is 3, so fields 1 to 3 are each appended after a comma.
			for(int i=1;i<=show_fields.GetUpperBound(0);i++)
			{
				spCmd.CommandText=spCmd.CommandText+", "+show_fields[i];
			}
			// The inner join drops any row whose 收发类型 has no match in 仓储库存_收发类型.
			spCmd.CommandText+="  from  销售订单_销售类型"+" , 仓储库存_收发类型 "+
				" where 销售订单_销售类型.收发类型=仓储库存_收发类型.类型编号 ";

			if(Session["OrderField"]!=null)
			{
				// OrderField is appended as written, so it has to name columns valid in this join.
				spCmd.CommandText=spCmd.CommandText+" order by "+Session["OrderField"].ToString();
			}

			this.sqlConnection1.Open();
			
			spCmd.Connection=this.sqlConnection1;
			SqlDataReader dreader=spCmd.ExecuteReader();

			this.ShowDataGrid(dreader);

			dreader.Close();
			this.sqlConnection1.Close();
		}//ShowAll

		private void ShowSearchResult()
		{
			//spCmd

			SqlCommand spCmd=new SqlCommand();
			spCmd.Connection=this.sqlConnection1;

			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

            //定义显示字段数组
			string[] show_fields;

			show_fields=new string[4];
			show_fields[0]="  销售订单_销售类型.类型编号 as 类型编号    ";
			show_fields[1]="   销售订单_销售类型.类型名称  as 类型名称  ";
			show_fields[2]=" 销售订单_销售类型.收发类型 +','+ 仓储库存_收发类型.类型名称  as  收发类型";
			show_fields[3]=" 默认值 ";


			spCmd.CommandText="select  "+show_fields[0];
			
			for(int i=1;i<=show_fields.GetUpperBound(0);i++)
			{
				spCmd.CommandText=spCmd.CommandText+","+show_fields[i];
			}
			spCmd.CommandText+=" from 销售订单_销售类型"+
				" , 仓储库存_收发类型 "+
				" where  销售订单_销售类型.收发类型=仓储库存_收发类型.类型编号 ";

			//定义搜索相关字段数组
			string[] search_fields;
			search_fields=new string[4];
			search_fields[0]="  销售订单_销售类型.类型编号     ";
			search_fields[1]="  销售订单_销售类型.类型名称    ";
			search_fields[2]=" 销售订单_销售类型.收发类型 +','+ 仓储库存_收发类型.类型名称  ";
			search_fields[3]=" 默认值 ";
					
			// Builds AND (f0 like '%'+@keyword+'%' or f1 like ...). A row matches when any of the
			// four expressions contains the keyword; with keyword "01", a 收发类型 display of
			// "01,Retail" matches.
			spCmd.CommandText+="AND ("+search_fields[0]+" like '%'+@keyword+'%' ";
			for(int i=1;i<=search_fields.GetUpperBound(0);i++)
			{
				spCmd.CommandText+="or "+search_fields[i]+" like '%'+@keyword+'%' ";
			}
			spCmd.CommandText+=")";
			// The search keyword is bound as a parameter.
			spCmd.Parameters.AddWithValue("@keyword",Session["EventArg"].ToString());

			//定义排序语句
			if(Session["OrderField"]!=null)
			{
				spCmd.CommandText=spCmd.CommandText+" order by "+Session["OrderField"].ToString();
			}



			this.sqlConnection1.Open();
			
			SqlDataReader dreader=spCmd.ExecuteReader();

			this.ShowDataGrid(dreader);

			dreader.Close();
			this.sqlConnection1.Close();
		}//ShowSearchResult

		private void ShowFilterResult()
		{
			//spCmd
			SqlCommand spCmd=new SqlCommand();
			spCmd.Connection=this.sqlConnection1;

			//初始化显示字段
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			
			//定义显示字段数组
			string[] show_fields;

				
			show_fields=new string[4];
		    show_fields[0]="销售订单_销售类型.类型编号 as 类型编号";
			show_fields[1]=" 销售订单_销售类型.类型名称  as 类型名称";
			show_fields[2]="销售订单_销售类型.收发类型 +','+ 仓储库存_收发类型.类型名称  as 收发类型";
			show_fields[3]="默认值";
					
			spCmd.CommandText="select "+show_fields[0];
			
			for(int i=1;i<=show_fields.GetUpperBound(0);i++)
			{
				spCmd.CommandText=spCmd.CommandText+","+show_fields[i];
			}
			
			spCmd.CommandText+=" from 销售订单_销售类型"+" , 仓储库存_收发类型 "+
				" where  销售订单_销售类型.收发类型=仓储库存_收发类型.类型编号 ";
			
			//定义筛选语句
			spCmd.CommandText+="and "+Session["EventArg"].ToString();
			
			//定义排序语句
			if(Session["OrderField"]!=null)
			{
				spCmd.CommandText=spCmd.CommandText+" order by "+Session["OrderField"].ToString();
			}


		   this.sqlConnection1.Open();
			
			SqlDataReader dreader;
			try
			{
				// If the clause fails here, the user is alerted and the grid is not rebound.
				dreader=spCmd.ExecuteReader();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"筛选字符串格式错误！"+e.Message);
				return;
			}

			this.ShowDataGrid(dreader);

			dreader.Close();
			this.sqlConnection1.Close();
		}//ShowFilterResult

		/// <summary>
		/// 数据输出
		/// </summary>
		private void Output()
		{
			// The grid's table is left in Session["dtOutputSrc"], and the script written below
			// opens Output.aspx in a modal dialog.
			DataTable dtSrc=this.DataGridPro1.GenSourceTable();
			dtSrc.TableName="销售订单_销售类型";

			Session["dtOutputSrc"]=dtSrc;

			string open_url="<script language=javascript>";
			open_url=open_url+"window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			open_url+="</script>";
			Response.Write(open_url);

		}//Output


		/// <summary>
		/// 打印
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			//列属性
			string parent_str="<script language=javascript>";
			DataGridColumn dgc;
			// colkeys is sized for all columns, but only its first j slots get visible ones. Join
			// uses j, so with 4 columns and 3 visible the script receives three col strings joined
			// by "+".
			string[] colkeys=new string[theDataGrid.Columns.Count];
			int j=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dgc=theDataGrid.Columns[i];
				if(dgc.Visible==true)
					colkeys[j++]="\"<col colKey='"+dgc.HeaderText+"' colWidth='100' colSelect='block'/>\"";
			}//for
			string colkeysStr=String.Join("+",colkeys,0,j);

			parent_str+="SetColWidth="+colkeysStr+";\n";
			
			
			//表头单位名称
			parent_str+="title1=\"销售订单_销售类型\";\n";
			parent_str+="Print(\"销售订单_销售类型\");";


			//结束
			parent_str+="</script>";
			// Registered as a startup script, so it runs when the page renders and calls the
			// script's Print.
			RegisterStartupScript("_print",parent_str);
		}//Print()



		//DataGridPro选择后服务端处理（虚函数）
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string selected; //要传到客户端的选择字符串；
			int j;

			//第一个选择行
			int i=this.DataGridPro1.GetFirstSelectedItemIndex();
			if(i==-1)//没有选择行时
			{
				// With nothing selected, the old selection is removed before frame_top is
				// refreshed.
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].saletype_top");
				return;
			}
	


            // j is the index of the key column. Rows keyed 01 and 03 give "01,03", and
            // saletype_edit_frame takes that string as its type id.
            j=UIUtil.GetIndex(this.DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			selected=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text;
			i=this.DataGridPro1.GetNextSelectedItemIndex();
			while(i!=-1)
			{
				selected=selected+","+((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[j].Text;
				i=this.DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection",selected);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].saletype_top");

			return;
		}//DataGridPro1_OnSelectionChanged


		/// <summary>
		/// DataGrid行数据自定义绑定
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// 默认值 binds as "True" or "False". Any cell reading true or false, in any letter case,
			// becomes a disabled checkbox, ticked for true.
			foreach(TableCell cell in ((TableRow)e.Item).Cells)
			{	 
				//处理Bit型checkbox
				if(cell.Text.ToLower()=="true")
				{
					cell.Text="<input type=checkbox checked style=\" WIDTH: 50px;   \" disabled  >";
				}
				if(cell.Text.ToLower()=="false")
				{
					cell.Text="<input type=checkbox style=\" WIDTH: 50px;   \" disabled>";
				}
			}//foreach
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			//身份验证
			if(Session["uid"]==null||Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Handlers are attached again on every request, because handler lists are not kept
			// across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if(!this.IsPostBack)//第一次进入该页
			{
				//重新设置DataGridPro控件相应列的宽度
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,36);
				
				//显示所有销售类型
				ShowAll();				
			}//if

			else  //断回传处理！
			{

				//此时，点击打印或弹出筛选条件框返回时页面的请求
				if(Session["Event"]!=null)
				{
					// Each handled event is cleared so a later unrelated postback does not repeat
					// it; an unknown value is left in place.
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							this.ShowAll();
							Session["Event"]=null;
							return;
						case "Search":
							this.ShowSearchResult();
							Session["Event"]=null;
							return;
						case "Filter":
							this.ShowFilterResult();
							Session["Event"]=null;
							return;
						// Print clears the event before building its script.
						case "Print":
							Session["Event"]=null;
							this.Print(DataGridPro1.theDataGrid);
							return;
						case "Output":
							this.Output();
							Session["Event"]=null;
							return;
						default:
							return;
					}
				}//if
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.saletype_main_Init);

		}
		#endregion

		/// <summary>
		/// 初始化设置
		/// </summary>
		private void saletype_main_Init(object sender, System.EventArgs e)
		{
			//初始化显示字段
			if(!IsPostBack)
			{
				//初始化SessionStateDictionary
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				//创建显示 数据字段表
				string[] fields;
				
				// fields[0], 类型编号, becomes KeyField, the column the selection handler reads row
				// keys from.
				fields=new string[4];
				fields[0]="类型编号";
				fields[1]="类型名称";
				fields[2]="收发类型";
				fields[3]="默认值";


				Session.Add("AllFields",fields);
				Session.Add("ShowFields",fields);
				Session.Add("KeyField",fields[0]);
				Session.Add("NoOrderFields","");

				DataGridPro1.Align=DataGridPro.GridAlign.Full;

			}//if(!IsPostBack)

			//创建列数组
            BoundColumn boundcol;
			// Runs on every request, before Load, so the grid always has one bound column per name
			// in ShowFields.
			Session["Copy"]=null;
			string[] arr_ShowFields=(string[])Session["ShowFields"];
			
			for(int i=0;arr_ShowFields!=null && i<=arr_ShowFields.GetUpperBound(0);i++)
			{
				boundcol=new BoundColumn();
				boundcol.HeaderText=arr_ShowFields[i];
                boundcol.DataField=arr_ShowFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundcol);
			}//for

		}//saletype_main_Init
		
	}
}
