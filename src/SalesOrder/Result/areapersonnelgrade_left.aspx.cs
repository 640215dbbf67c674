/*
 * Shows the distinct year, area and salesperson combinations stored in 销售订单_地区人员 in a DataGridPro
 * and coordinates the main, below and top frames of the same frameset. The Init handler builds the
 * three grid columns. Page_Load fills the grid on the first request. A row click copies the row's
 * three keys into the text boxes and sends them to the main and below frames as a semicolon-joined
 * strLeft query value. A client request carrying Event=Delete deletes the row whose keys are in
 * those boxes, so the boxes are the state shared between a selection and the delete that follows
 * it. Session Toolbar is set on selection so the top frame enables its edit and delete buttons.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// areapersonnelgrade_left 的摘要说明。
	/// </summary>
	public class areapersonnelgrade_left : System.Web.UI.Page
	{
		/// <summary>
		/// These boxes hold the year, area number and salesperson number of the last selected row;
		/// Delete reads them from the posted form before Page_Load empties them again.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;

		/// <summary>
		/// Only Delete uses this connection, opening and closing it within the call; ShowAll goes
		/// through DBZenberia instead.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Requests without a non-empty Session uid are sent to the login page before anything else
		/// runs. The selection handler is attached on every request because event subscriptions do
		/// not carry over between requests. The boxes are emptied only after EventDealWith, so
		/// Delete still sees the keys posted from the client.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{   
			//非法侵入检查
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The grid is bound here only on the first request; on postbacks only the Delete and
			// ShowAll events rebind it.
			if (!IsPostBack)
			{
				ShowAll();
			}

			//设定dataGrid单击事件
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//处理js传来的ServerEvent
			EventDealWith();
			//为了保证文本框始终为空，必须在最后面设置该代码块
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
			SelectThirdData.Text = "";
		}
		//依据传入的事件参数不同，分别处理不同的js传来的ServerEvent
		private void EventDealWith()
		{
			// A missing Event value, or any value other than Delete and ShowAll, leaves the page
			// unchanged.
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "Delete":
						// This points this frame's form back at the bare page URL, so the next
						// post from this frame no longer carries the Event query value.
						JSUtil.ExecuteBlock(this,"areapersonnelgrade_left.action=\"areapersonnelgrade_left.aspx\"");
                        if (Delete())
						{
							// After a successful delete the grid is rebound and both the main and
							// below frames get an empty strLeft, which the main page treats as no
							// selection and clears its fields. A failed delete skips all of this
							// and leaves only the alert from Delete.
							ShowAll();
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areapersonnelgrade_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].areapersonnelgrade_below.action=\"areapersonnelgrade_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areapersonnelgrade_below");

						}
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"areapersonnelgrade_left.action=\"areapersonnelgrade_left.aspx\"");
						ShowAll();
						break;
				}
			}
		}
            
		//删除记录
		private bool Delete()
		{
			// The row is deleted by its full three-part key, with the box texts passed as
			// parameters. On success a log entry is written and the method returns true. Any
			// exception from the command is shown in an alert with its message and the method
			// returns false. The connection is closed on both paths.
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection1;        

			sqlConnection1.Open();
            sqlCommand.CommandText = "delete from 销售订单_地区人员 where  年=@Year and 地区编号=@AreaID and 销售员=@SalesID";
			sqlCommand.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			sqlCommand.Parameters.Add(new SqlParameter("@AreaID",SelectSecondData.Text));
			sqlCommand.Parameters.Add(new SqlParameter("@SalesID",SelectThirdData.Text));
			

			try  //捕捉删除操作造成的异常
			{
				sqlCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,310,null,"删除表“销售订单_地区人员”中记录成功！");
			}
			catch(Exception theEx)
			{

				JSUtil.Alert(this,"删除记录出错，请重试！"+theEx.Message);
				sqlConnection1.Close();
				return false;
			}

			sqlConnection1.Close();
			return true;
		}
             
		//显示信息
		private void ShowAll()
		{
			// The three aliases must equal the DataField names set in
			// areapersonnelgrade_left_Init, or the bound columns find no data.
			string[] strField = new string[3];//第一步：声明数组
 
			//第二步：申明哪3个字段读取数据库中的信息
		    strField[0]="销售订单_地区人员.年  as   年度";
            strField[1]="销售订单_地区人员.地区编号  as 地区编号";
		    strField[2]="销售订单_地区人员.销售员  as  业务员编号";
	
			//第三步:把一个数组的各个变量使用","分隔后，与select构成一个完整的SQL语句
			string strSQL = "select distinct " + strField[0];
			// GetUpperBound(0) is 2 for this three-element array, so fields 1 and 2 are appended
			// after field 0, giving select distinct f0,f1,f2 followed by the from and order by
			// clause.
			for (int i=1;i <= strField.GetUpperBound(0);i=i+1) 
			{
				strSQL += "," + strField[i] ;
			}
            strSQL += "  from  销售订单_地区人员 order by 销售订单_地区人员.年,销售订单_地区人员.地区编号,销售订单_地区人员.销售员";
			
			//第四步：使用ExecuteSQLCommand方法执行这个SQL语句，并返回查询到的字段
	
			DBZenberia theDBZenberia = new DBZenberia();
			// The same table name is used to fill the data set and to read it back on the next
			// line.
			theDBZenberia.ExecuteSelectCommand(strSQL,"销售订单_地区人员");
                                                             
			ShowDataGrid(theDBZenberia.theDataSet.Tables["销售订单_地区人员"]);
		}
		//显示信息到Inbar上面的DataDrid
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		//单击“DataGrid”时检查是否有选中的，并更新页面上的文本框的值,更新main、below页面
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{        
			string[] str = new string[3];

			// When nothing is selected, the key boxes are cleared and no other frame is told to
			// refresh.
			if (DataGridPro1.SelectedItemCount == 0)
			{
				//没有选中的，左侧页面各文本框都设置为空，按钮不可用
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";

				return;
			}

			//取得被单击的行的索引
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();


			//设置“删除，保存，放弃”按钮，有选中的，设置“更新，删除”按钮可用		
			Session.Add("Toolbar","btnEditDelete");
			//取得所选之行记录中的内容
			str[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[0]);
			str[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[1]);
			str[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[2]);

			//对页面左侧的文本框赋初值
			SelectFirstData.Text = str[0].Trim();
			SelectSecondData.Text = str[1].Trim();		
			SelectThirdData.Text = str[2].Trim();

			//刷新main页面
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx?strLeft={0};{1};{2}\";",str[0],str[1],str[2]));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areapersonnelgrade_main");
			//刷新below页面
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].areapersonnelgrade_below.action=\"areapersonnelgrade_below.aspx?strLeft={0};{1};{2}\";",str[0],str[1],str[2]));
			// The top frame's form is submitted with its action unchanged, so it reloads and reads
			// Session Toolbar.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areapersonnelgrade_below");

			//刷新top页面
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].areapersonnelgrade_top");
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
			this.Init += new System.EventHandler(this.areapersonnelgrade_left_Init);

		}
		#endregion

		/// <summary>
		/// One BoundColumn is added per field, with the header and DataField equal, in the order
		/// the selection handler reads cells 0 to 2. This runs during Init, before Page_Load binds
		/// the grid.
		/// </summary>
		private void areapersonnelgrade_left_Init(object sender, System.EventArgs e)
		{
			string[] strFields = new string[3];//第一步：声明数组

			BoundColumn newCol;
			//第二步：设定页面上文本框显示内容
			strFields[0]="年度";
			strFields[1]="地区编号";
			strFields[2]="业务员编号";
			
			//第三步：设定DataGrid的显示方式
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			//第四步：通过循环对DataGrid1赋予显示方式
			for (int iIndex=0; iIndex<=strFields.GetUpperBound(0); iIndex++) {				
				newCol = new BoundColumn();
				newCol.HeaderText = strFields[iIndex];
				newCol.DataField = strFields[iIndex];
				DataGridPro1.theDataGrid.Columns.Add(newCol);
			}
		}


	}
}
