/*
 * Lists rows of one table in a grid and carries out commands that arrive through session state. On
 * first load the Init handler resets the session keys and seeds the full and shown column lists,
 * the key column and the no-sort list; on every request it adds one bound column per shown field.
 * Page_Load then either shows every row or runs the command named in Session["Event"] and clears
 * it. Each query method builds its SQL from the shown columns, opens the shared connection, binds
 * a data reader to the grid and closes both. When the selection changes, the selected key values
 * are written to session and the top frame's form is submitted.
 */
namespace brametra.BaseInfo.Productinfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient; 
	using System.Configuration ;
	
	/// <summary>
	///		stuffclassify_main 的摘要说明。
	/// </summary>
	public class stuffclassify_main : System.Web.UI.Page
	{		
		protected CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance, shared by the query methods; each opens it just before
		/// executing and closes it after binding.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1  =new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// 添加数据源，绑定数据，显示DataGridPro1
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The grid reads from the live reader here, so callers close the reader and connection
			// only after this returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind ();
		}

		/// <summary>
		/// 显示全部信息
		/// </summary>
		private void ShowAll()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert (this,"显示字段为空！");
				return ;
			}
			string[] strs;
			strs=(string[])Session["ShowFields"];
			// The loop runs to GetUpperBound(0), the last index. With ShowFields of two names it
			// runs once, giving "select f0,f1".
			sqlCommand1.CommandText="select "+strs[0];
			for (int i=1;i<=strs.GetUpperBound (0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+ "," +strs[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+" from 物料档案_材料分类" ;
            //排序
            if (Session["OrderField"] != null)
            {
                // The sort column from session is appended as stored, after the FROM clause and
                // before execution.
                sqlCommand1.CommandText = sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();
            }
			sqlConnection1.Open();//打开数据库连接
			sqlCommand1.Connection=sqlConnection1;
			SqlDataReader dreader=sqlCommand1.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();//关闭dreader
			sqlConnection1.Close();//关闭数据库连接			
		}

		/// <summary>
		/// 显示搜索结果
		/// </summary>
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			sqlCommand1.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert (this,"显示字段为空！");
				return ;
			}
			string[] strs;
			strs=(string[])Session["ShowFields"];
			sqlCommand1.CommandText="select "+strs[0];
			for (int i=1;i<=strs.GetUpperBound (0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+ "," +strs[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+" from 物料档案_材料分类 " ;
            //生成条件语句
            sqlCommand1.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
            // The search text is wrapped in % and bound once as @EventArg. Every shown column is
            // tested against it and the tests are joined by OR, so a row matches if any column
            // contains the text. Session["EventArg"] must be set, because ToString is called on
            // it.
            sqlCommand1.CommandText = sqlCommand1.CommandText + "where " + strs[0] + " like @EventArg ";
			for (int i=1;i<=strs.GetUpperBound (0);i++)
			{
                sqlCommand1.CommandText = sqlCommand1.CommandText + "or " + strs[i] + " like @EventArg ";
			}
			//排序
			if (Session["OrderField"]!=null) 
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();//打开数据库连接
			SqlDataReader dreader=sqlCommand1.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();//关闭dreader
			sqlConnection1.Close();//关闭数据库连接			
		}

		/// <summary>
		/// 根据条件筛选数据
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			sqlCommand1.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert (this,"显示字段为空！");
				return ;
			}
			string[] strs;
			strs=(string[])Session["ShowFields"];
			sqlCommand1.CommandText="select "+strs[0];
			for (int i=1;i<=strs.GetUpperBound (0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+ "," +strs[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+" from 物料档案_材料分类 " ;
			// The filter text from Session["EventArg"] and the command are passed to
			// DBUtil.ParameterizeFilter, and the returned text follows WHERE.
			sqlCommand1.CommandText=sqlCommand1.CommandText + "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlCommand1) ;
            //排序
            if (Session["OrderField"] != null)
            {
                sqlCommand1.CommandText = sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();
            }
			
			sqlConnection1.Open();//打开数据库连接
			SqlDataReader dreader;
			try
			{
				// If execution fails, the user gets the filter-format alert and the method returns
				// before anything is bound.
				dreader=sqlCommand1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert (this,"筛选字符串格式错误！");
				return ;
			} 
			ShowDataGrid(dreader);
			dreader.Close();//关闭dreader
			sqlConnection1.Close();//关闭数据库连接		
		}

		/// <summary>
		/// 输出数据
		/// </summary>
		private void Output()
		{
			// The grid's source rows are copied into a table, named, and stored in session under
			// dtOutputSrc before the script that opens the output dialog is written.
			DataTable dt=DataGridPro1.GenSourceTable ()  ;
			dt.TableName= "物料档案_材料分类" ;
			Session["dtOutputSrc"]=dt;
			string stmp="<script language=javascript>";
			stmp=stmp + "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+ Server.UrlEncode ("数据输出")+ "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			stmp+="</script>";
			Response.Write (stmp);
		}
		/// <summary>
		/// 由设置生成
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string stmp="<script language=javascript>";
			DataGridColumn dc ;
			// The array is sized for all columns but filled only for visible ones. The count tells
			// Join how many slots to use; with three columns and the middle one hidden, count is 2
			// and two col entries are joined with "+".
			string[] ss=new string [theDataGrid.Columns.Count];	
			int count=0;
			for(int i=0;i<theDataGrid.Columns.Count ;i++)
			{
				dc=theDataGrid.Columns [i];
				if (dc.Visible )
				{
					ss[count++]= "\"<col colKey='" + dc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			
			string scols=String.Join ("+",ss,0,count);
			stmp=stmp+ "SetColWidth=" +scols+ ";\n";
			stmp+= "title1=\"物料档案_材料分类\";\n";
			stmp+= "Print(\"物料档案_材料分类\");";
			stmp+="</script>";
			// The script is registered under the key "_print" and runs when the page loads in the
			// browser.
			RegisterStartupScript ("_print",stmp);

		}

		/// <summary>
		/// 选择不同的datagridrow执行操作
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, Boolean[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//得到第一个选中的itemindex
			int j=DataGridPro1.GetFirstSelectedItemIndex ();
			//不选中任何行时设置datagridselection为null
			if (j==-1) 
			{
				// With no row selected the stored selection is removed, the top frame's form is
				// still submitted, and the method returns early.
				Session.Remove ("DataGridSelection");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_top\"].stuffclassify_top");
				return ;
			}
			//得到关键字的index
			int index=UIUtil.GetIndex (DataGridPro1.theDataGrid.Columns ,Session["KeyField"].ToString ());
			//得到第一个选中的keyfield字段值
			
			string sSelectKey =((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[index].Text;
			//得到后面选中的keyfield字段值 
			j=DataGridPro1.GetNextSelectedItemIndex ();
			// GetNextSelectedItemIndex returns -1 when no selected rows remain. Each further
			// key-column value is appended after a comma; if rows holding "x" and "y" are
			// selected, the result is "x,y".
			while ( j != -1)
			{
				sSelectKey+= "," + ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[index].Text;
				j=DataGridPro1.GetNextSelectedItemIndex ();
			}
			//所有选中的id保存在DataGridSelection中
			Session.Add ("DataGridSelection",sSelectKey);
			//页面更新
			JSUtil.SubmitForm (this,"parent.frames[\"frame_top\"].stuffclassify_top");
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the browser to the login page and ends the response.
			if ( Session["uid"] == null || Session["uid"].ToString ()=="" )
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End (); 
			}
			// The selection handler is attached on every request, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler  +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			if (!IsPostBack)
			{
				// The first request resets the column widths and shows all rows; commands are read
				// only on postbacks.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,48) ;
				ShowAll();
				return ; 		
			}
			else
			{
				// Every handled case clears Event so the command does not run again on the next
				// postback. An unknown value falls to default and is left set.
				if (Session["Event"]!=null) 
				{
					switch (Session["Event"].ToString()) 
					{
						case "ShowAll" :
							ShowAll();
							Session["Event"]=null;
							break;
						case "Search" :
							ShowSearchResult();
							Session["Event"]=null;
							break;
						case "Filter" :
							ShowFilterResult();
							Session["Event"]=null;
							break;
						case "Print" :
							// Event is cleared before Print runs here; the other cases clear it
							// after their work is done.
							Session["Event"]=null;
							Print (this.DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"]=null;
							break;
						default :
							break;
					}
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit raises Init, so the Init handler is already
		/// attached when the event fires.
		/// </summary>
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
			this.ID = "stuffclassify_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.stuffclassify_main_Init);
		}
		#endregion	

		/// <summary>
		/// 根据ShowFields添加boundcolumn
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void stuffclassify_main_Init(object sender, System.EventArgs e)
		{
			//如果是第一次加载，则做下面操作
			if (!IsPostBack)
			{
				//清除全局变量
				Session.Remove ("DataGridSelection");
				// Stale column settings from earlier use of the session are cleared before the
				// defaults are written.
				Session.Remove ("AllFields");
				Session.Remove ("ShowFields");
				Session.Remove ("KeyField");
				Session.Remove ("OrderField");
				Session.Remove ("NoOrderFields");
				//设置默认值，使用例外情况下只需修改以下部分变量
                string[] allFields = { "材料","备注" };  
				// The shown columns start as the same array as the full column list.
				string[] showFields=allFields;
				Session.Add ("AllFields",allFields);
				Session.Add ("ShowFields",showFields);
				// The first shown column becomes the key read by the selection handler.
				Session.Add ("KeyField",showFields[0]);
				Session.Add ("NoOrderFields","");
                //初始化DataGridPro1
                DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;    //铺满全屏
			}
			//根据ShowFields添加boundcolumn
			string[] strs=(string[])Session["ShowFields"];
			BoundColumn bc;
			// This runs on every request, postbacks included. Each shown field becomes a bound
			// column whose header and data field are both the field name.
			for (int j=0;j<=strs.GetUpperBound (0);j++)
			{
				bc=new BoundColumn ();
				bc.HeaderText =strs[j];
				bc.DataField =strs[j];
				DataGridPro1.theDataGrid.Columns .Add (bc);
			}
		}

	}
}
