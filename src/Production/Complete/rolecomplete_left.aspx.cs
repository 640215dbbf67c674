/*
 * Shows distinct 单据编号 and 单据日期 values of 生产控制_工序不良 in a left-hand list, filtered by a "from,to"
 * range in query string TJ. Every request rebinds the list; without TJ, an empty grid with headers
 * is shown. Choosing a row joins that row's cell texts with commas and stores the first cell of
 * every listed row in Session "DataGridItems". It then points the frame_top and frame_main_T
 * frames at their pages, passing the joined text as strNumber.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;  //引用自定义的类库
using System.Data.SqlClient;

namespace brametra.Production.Complete
{
	public class rolecomplete_left : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{

			if( Request.QueryString["strNumber"]!=null  && Request.QueryString["strNumber"] =="true"  )
			{
				ShowEditLock_M();
				// The list is already bound; this resets the form action so the next postback no
				// longer carries strNumber=true.
				JSUtil.ExecuteBlock(this,"window.document.forms[0].action=\"rolecomplete_left.aspx?strNumber=null\";");
				return;
			}
			else
				if( IsPostBack ==false)
			{
			ShowEditLock_M();
			return;
			}
			else
				ShowEditLock_M();
				

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.rolecomplete_left_Init);
		}
		#endregion


		// 以下代码用于关联显示窗体及其他相关控件的初始数据

		//显示生产订单编号清单
		private void ShowEditLock_M()
		{


			SqlCommand sqlCommand1 = new SqlCommand();

			if(Request.QueryString["TJ"]!=null)
			{	

				// TJ must contain a comma, since index 1 is read. An empty upper part gives an
				// open range: TJ "A005," lists 单据编号 >= A005, while "A005,A009" keeps both bounds
				// inclusive.
				if(Request.QueryString["TJ"].Split(',')[1]=="")
				{
					sqlCommand1.CommandText = " SELECT DISTINCT  生产控制_工序不良.单据编号 ,  生产控制_工序不良.单据日期   " ;
					sqlCommand1.CommandText += " FROM 生产控制_工序不良        WHERE  ( 生产控制_工序不良.单据编号 >= @FromNumber )  ORDER BY 生产控制_工序不良.单据编号         ASC  " ;	
					sqlCommand1.Parameters.Add(new SqlParameter("@FromNumber", Request.QueryString["TJ"].Split(',')[0]));

				}

				else
				{				
					sqlCommand1.CommandText = " SELECT DISTINCT  生产控制_工序不良.单据编号 ,  生产控制_工序不良.单据日期   " ;
					sqlCommand1.CommandText += "  FROM 生产控制_工序不良      WHERE ( 生产控制_工序不良.单据编号 >= @FromNumber ) and        " ;
					sqlCommand1.CommandText += "  ( 生产控制_工序不良.单据编号 <= @ToNumber )  ORDER BY 生产控制_工序不良.单据编号         ASC  " ;
					sqlCommand1.Parameters.Add(new SqlParameter("@FromNumber", Request.QueryString["TJ"].Split(',')[0]));
					sqlCommand1.Parameters.Add(new SqlParameter("@ToNumber", Request.QueryString["TJ"].Split(',')[1]));
				
				}

			}
			else
			{	
	
				sqlCommand1.CommandText = " SELECT DISTINCT  生产控制_工序不良.单据编号 ,  生产控制_工序不良.单据日期   " ;
				// WHERE 1=2 returns no rows but the same two columns, so the grid still binds and
				// shows its headers.
				sqlCommand1.CommandText += " FROM 生产控制_工序不良        WHERE 1=2";
				
			}

			sqlCommand1.Connection=sqlConnection1;

			sqlConnection1.Open();

			SqlDataReader dreader = sqlCommand1.ExecuteReader();

				
			ShowDataGrid(dreader);

			dreader.Close();

			sqlConnection1.Close();

		}


		//从dreader获得数据,同时绑定到自定义的datagrid上

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		//实现由自定义的类库提供的委托
		//实现当用户单击选择行时，并根据相应的数据执行相应的操作
		private void  DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			

			// Built below from the first selected row's cells, each followed by a comma. Starting
			// at null works because concatenation treats null as empty, so cells A005 and D1 give
			// "A005,D1,".
			string strSelected = null;
			
			int iFirstSelectedIndex;
			int iLoopCounter =0;

			//判断是否是第一次选择，是则置循环变量为0，不是则置变量值为下一个选择了的行
            //从而能遍历整个选择范围
			if(DataGridPro1.SelectedItemCount ==0)
			{
				// With nothing selected, the stored selection is dropped and no frame is
				// navigated.
				Session.Remove("DataGridSelection");
				return;
			}

			if (iLoopCounter==0)
			{
			 // Takes the index of the first selected row, which is the row used for navigation.
			 iFirstSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			 iLoopCounter++;
			}
			else
			{
				iFirstSelectedIndex = DataGridPro1.GetNextSelectedItemIndex();
			}

			//如果返回选择项行号＞＝0，即表示有选择项
			if(iFirstSelectedIndex>= 0) 
			{

				//将取得的每项附加在变量strSelected后，并以“，”分隔。
				for(int iColumnCounter=0;iColumnCounter<DataGridPro1.theDataGrid.Columns.Count;iColumnCounter++)
					strSelected = strSelected + (((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedIndex]).Cells[iColumnCounter].Text.Trim()) + ",";

				string[] strArray= new string[DataGridPro1.theDataGrid.Items.Count];
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					// Each entry is a row's 单据编号 with a trailing comma, in grid order.
					strArray[i]= ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim() + ",";
				}

				Session.Add("DataGridItems",strArray);

				//显示相应的页面
				JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].location='rolecomplete_top.aspx?strNumber=" + Server.UrlEncode(strSelected) + "'");
				// Both frames get the same strNumber; UrlEncode keeps its commas and non-ASCII
				// text intact in the query string.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_T\"].location=\"rolecomplete_main_T.aspx?strNumber=" + Server.UrlEncode(strSelected) + "\"");

			}

		}
	

		private void rolecomplete_left_Init(object sender, System.EventArgs e)
		{
			
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new  brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);


			//添加初始列
			
			string [] headinfor ={"单据编号","单据日期"};

			//第一次进入页面时，显示满屏
			if (!IsPostBack)
			{
				// Full alignment is set only on the first request.
				DataGridPro1.Align  =brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
		
			// Columns are added on every request, before Load, so the grid has them when
			// ShowEditLock_M binds. DataField must match the query column names.
			for(int i=0;i<headinfor.Length;i++)
			{
				System.Web.UI.WebControls.BoundColumn TempCol=new System.Web.UI.WebControls.BoundColumn();

				TempCol.HeaderText =headinfor[i];
				TempCol.DataField =headinfor[i];
				DataGridPro1.theDataGrid.Columns.Add(TempCol);
			}
		
		}


		
	}
}
