/*
 * Shows the rows of a fixed parameter table in a DataGridPro grid and reacts to commands that
 * other frames leave in session state. On the first request, the init handler seeds the session
 * with the eight column names, the key column and the list of shown columns. On every request, it
 * then rebuilds the grid columns from the shown list. Page_Load wires the selection and binding
 * handlers and loads all rows on first view. On a postback it dispatches on Session["Event"] to
 * show all rows, search, filter, print or export, and clears the event so it runs once. Each query
 * method builds its SQL from the session field list and order field, then passes the reader to
 * ShowDataGrid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;
using System.Configuration;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// parameter_main 的摘要说明。
	/// </summary>
	public class parameter_main : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;


		//使用TableReader填充Source DataGrid
		private void ShowDataGrid(SqlDataReader dreader)
		{                   
			//首先清除列
			DataGridPro1.theDataGrid.Columns.Clear();
			//创建BoundColumns并设置内部属性
			for(int i=0;i<dreader.FieldCount;i++)
			{
				// Each reader field gets one column, with header and bound field both set to the
				// field name, so the grid shows exactly what the SELECT returned; clearing first
				// replaces the columns added during init.
				BoundColumn newColumn=new BoundColumn();
                    
				newColumn.HeaderText=dreader.GetName(i);
				newColumn.DataField= dreader.GetName(i);
				newColumn.Visible=true;
                
				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}
			
			//绑定并显示
			DataGridPro1.DataSource=dreader;
			// Binding raises ItemDataBound once per row, which is where the yes/no cells are
			// rewritten.
			DataGridPro1.DataBind();
		}
		
		//响应Source DataGrid中的选择事件
		private void DataGridEX1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string selectedRowKeyValue;
			int rowIndex;
			// GetFirstSelectedItemIndex gives -1 when no row is selected; later selected rows come
			// from GetNextSelectedItemIndex until it also gives -1.
			rowIndex=DataGridPro1.GetFirstSelectedItemIndex();
			//若无选择条目，则清空session中的所选关键字，
			if (rowIndex==-1)
			{
				Session.Remove("DataGridSelection");
				//激活父窗体刷新按钮的方法
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].parameter_top");
				return;
			}
			//找出Datagrid中的keyfield
			int col = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			//cell 将一行内的列记录为单元格，一行内的所有单元格构成了一个DataGrid item
			selectedRowKeyValue=DataGridPro1.theDataGrid.Items[rowIndex].Cells[col].Text;
			
			// The key-cell texts of all selected rows are joined with commas, so rows whose keys
			// are 3 and 7 give "3,7".
			while ((rowIndex=DataGridPro1.GetNextSelectedItemIndex())!=-1)
			{
				selectedRowKeyValue=selectedRowKeyValue+","+DataGridPro1.theDataGrid.Items[rowIndex].Cells[col].Text;
			}
			// Session.Add replaces any earlier selection string before the top frame's form is
			// submitted.
			Session.Add("DataGridSelection",selectedRowKeyValue);
			//激活父窗体刷新按钮的方法
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].parameter_top");
		}
		
		//使用筛选结果填充Source DataGrid
		private void ShowFilterResult()
		{
			//先生成SQL语句中的select部分
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			// ShowFields must hold at least one name because element 0 starts the select list;
			// {A,B} gives "select A,B".
			string[] arr_sShowFields=(string[])Session["ShowFields"];
			MyCommand.CommandText = "select "+arr_sShowFields[0];
			for (int i=1;i<=arr_sShowFields.GetUpperBound(0);i++)
			{
				MyCommand.CommandText+=","+arr_sShowFields[i];
			}
            MyCommand.CommandText += " from 系统数据_参数规则 ";
			//再将子窗体中传回的筛选命令字符串（其中的值作为参数）设定为SQL中的where语句
			MyCommand.CommandText=MyCommand.CommandText+"where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),MyCommand);
			//如果有排序项，再将排序命令字符串设置为SQL中的order by语句
			if (Session["OrderField"]!=null)
			{
				// OrderField is appended as raw text after order by, so it must already be valid
				// SQL ordering text.
				MyCommand.CommandText=MyCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			//用生成的Select命令构建Reader作为填充DataGrid的参数
			SqlDataReader dreader;
			// If the query fails, the method alerts and returns without calling ShowDataGrid.
			try
			{
				dreader=MyCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
		
			//用获得的reader填充Source DataGrid
			
			ShowDataGrid(dreader);

			// The reader is closed only after binding has consumed it, and before its connection
			// is closed.
			dreader.Close();
			sqlConnection1.Close();
		}

		//导出Source DataGrid中的数据
		private void Output()
		{
			// GenSourceTable supplies the grid contents as a DataTable; the table name is set to
			// the database table before the table is stored in session under dtOutputSrc.
			DataTable dtSource=(DataTable)DataGridPro1.GenSourceTable();
			//SQL表名与用户编辑时显示的标题名相同
            dtSource.TableName = "系统数据_参数规则";
			Session["dtOutputSrc"] = dtSource;
			string strWindowFeature ="<script language=javascript>";
			//注意此处按钮条高度、名称和标题的设置
			strWindowFeature +="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strWindowFeature +="</script>";
			Response.Write(strWindowFeature);
		}
		
		//打印Source DataGrid中的内容
		private void Print(DataGrid theDataGrid)
		{
			//为Source DataGrid生成脚本片断
			string sPut="<script language=javascript>";
			DataGridColumn	theColumn;
			// The array is sized for all columns, but only the first i slots are filled, one per
			// visible column.
			string[] sTemp=new string[theDataGrid.Columns.Count];
			//可见列的计数
			int i=0;
			//生成初始化数组的来自于Source DataGrid中的列定义，所有此函数应在后面执行
			for (int j=0;j<theDataGrid.Columns.Count;j++)
			{
				theColumn=theDataGrid.Columns[j];
				if (theColumn.Visible)
				{
					// Each visible column becomes a quoted script string holding a col element
					// with width 100 and the header as its key.
					sTemp[i++]="\"<col colKey='"+theColumn.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			// Joining only the filled slots with + forms a script concatenation; visible columns A
			// and B give "<col colKey='A' .../>"+"<col colKey='B' .../>".
			string sColRef=string.Join("+",sTemp,0,i);
			
			// The script sets SetColWidth and title1 before calling Print, so those values exist
			// when Print runs.
			sPut+="SetColWidth="+sColRef+";\n";
			sPut+="title1=\"系统数据_参数规则\";\n";
			sPut+="Print(\"系统数据_参数规则\");";
			sPut+="</script>";
			//向用户输出含有脚本片断的字符串
			RegisterStartupScript("_print",sPut);
		}


		//将datagrid控件的显示内容设置为尚未进行筛选时的内容。
		//之所以需要通过读取数据库中的所有记录来实现，是因为通过storedprocedure获得的
		//结果集在绑定了datagrid后会丢失
		private void ShowAll()
		{
			SqlCommand MyCommand = new SqlCommand();
			//获得显示字段的列表
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			//自动生成查询语句，其中无筛选规则，这是与表单执行函数的关键区别
			string[] arr_sShowFields=(string[])Session["ShowFields"];
			MyCommand.CommandText = "select "+arr_sShowFields[0];
			for (int i=1;i<=arr_sShowFields.GetUpperBound(0);i++)
			{
				MyCommand.CommandText+=","+arr_sShowFields[i];
			}
            MyCommand.CommandText += " from 系统数据_参数规则";
			if (Session["OrderField"]!=null)
			{
				MyCommand.CommandText=MyCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			//自动生成结果集
			MyCommand.Connection=sqlConnection1;
			SqlDataReader dreader;
			dreader=MyCommand.ExecuteReader();

			//执行datagrid的填充函数
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}

		//使用查找结果填充Source DataGrid
		private void ShowSearchResult()
		{
			//先填充Data Source的SQL语句的Select部分
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arr_sShowFields=(string[])Session["ShowFields"];
			MyCommand.CommandText = "select "+arr_sShowFields[0];
			for (int i=1;i<=arr_sShowFields.GetUpperBound(0);i++)
			{
				MyCommand.CommandText+=","+arr_sShowFields[i];
			}
            MyCommand.CommandText += " from 系统数据_参数规则 ";
			// The search text is wrapped in % so each like test matches it anywhere in a field;
			// "ab" becomes "%ab%".
			MyCommand.Parameters.Add("@EventArg","%"+Session["EventArg"].ToString()+"%");
			//再填充Where部分
			MyCommand.CommandText=MyCommand.CommandText
				+"where "
				+arr_sShowFields[0]+" like @EventArg ";
			// Each further shown field adds an or test against the same parameter, so a row
			// matches if any shown column contains the text.
			for (int i=1;i<=arr_sShowFields.GetUpperBound(0);i++)
			{
				if (Session["EventArg"].ToString()!="True"||Session["EventArg"].ToString()!="False")
				{
					MyCommand.CommandText=MyCommand.CommandText
						+"or "
						+arr_sShowFields[i]+" like @EventArg ";
				}
				else if (Session["EventArg"].ToString()=="True")
				{
					Session.Add("EventArg","1");
				}
				else
				{
					Session.Add("EventArg","0");
				}
			}
			//如果有Order项，则填充Order语句
			if (Session["OrderField"]!=null)
			{
				MyCommand.CommandText=MyCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			//用生成的Select命令构建Reader作为填充DataGrid的参数
			SqlDataReader dreader;
			dreader=MyCommand.ExecuteReader();

			//用获得的reader填充Source DataGrid
			
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}

		//在绑定时将所有值为true/false的单元格置换为"是"/"否"
		private void DataGridEX1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			//按每行8列计数，转换只对第7、8列进行
			int col=0;
			// The counter runs 1 to 8 and then resets, so a cell reading False in position 8
			// becomes 否, while the same text in position 3 is left unchanged.
			foreach (TableCell tableCell in e.Item.Cells)
			{
				col++;
				if (col>6)
				{
					if (tableCell.Text.ToLower() == "true")
						tableCell.Text="是";
					if (tableCell.Text.ToLower() == "false")
						tableCell.Text="否";
				}
				if (col==8)
					col=0;
			}
		}

		/// <summary>
		/// Every query method opens and closes this shared connection within a single call.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果此用户未登录，则系统提示用户先登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Redirect followed by End stops the rest of the page for a session without a uid.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//用户选定Source DataGrid中的内容时的事件
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridEX1_OnSelectionChanged);
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridEX1_ItemDataBound);
			if (! IsPostBack)
			{
				//根据datagrid中的列宽调整dataGrid的宽度
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,20);
				ShowAll();
			}
			else
			{
				//仅在非点击treeview后的刷新中才进行处理
				if (Session["Event"]!=null)
				{
					// Each handled event is set to null so a later postback does not repeat it; a
					// value matching no case stays in session.
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();//恢复显示所有记录
							Session["Event"]=null;
							break;
						case "Search"://显示查找结果
							ShowSearchResult();
							Session["Event"]=null;
							break;
						case "Filter"://显示筛选结果
							ShowFilterResult();
							Session["Event"]=null;
							break;
						case "Print":
							Session["Event"]=null;
							//打印结果集
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							//将数据输出为文件
							Output();
							Session["Event"]=null;
							break;
					}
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
			// base.OnInit raises Init, so the parameter_main_Init handler registered in
			// InitializeComponent runs only after that registration.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.parameter_main_Init);
		}
		#endregion

		//完成页面初始化操作
		private void parameter_main_Init(object sender, System.EventArgs e)
		{
			if (! IsPostBack)
			{	
				//除以下内容均采用默认值
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                // These eight names, in this order, are the table columns: the first becomes the
                // key field, and positions 7 and 8 are the cells the binding handler converts.
                System.String[] strAll = new string[8];
                strAll[0] = "参数编号";
                strAll[1] = "名称";
                strAll[2] = "描述";
                strAll[3] = "类型";
                strAll[4] = "设置值";
                strAll[5] = "缺省值";
                strAll[6] = "是否可见";
                strAll[7] = "是否有效";
                Session.Add("AllFields", strAll);
                // AllFields and ShowFields start out as the same array instance.
                Session.Add("ShowFields", strAll);
                Session.Add("KeyField", strAll[0]);
                Session.Add("NoOrderFields", "");
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			//若二窗体返回结果是选择显示字段，则需重新设置DataGridPro中的columns
			string[] arr_sShowFields=(string[])Session["ShowFields"];
			BoundColumn newColumn;
			// This loop runs on every request and builds columns from whatever ShowFields the
			// session holds; ShowDataGrid later replaces them when data is loaded.
			for (int i=0;i<=arr_sShowFields.GetUpperBound(0);i++)
			{
				newColumn=new BoundColumn();
                    
				newColumn.HeaderText=arr_sShowFields[i];
				newColumn.DataField= arr_sShowFields[i];
                
				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}
		}


	}
}
