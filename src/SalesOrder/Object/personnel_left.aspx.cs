/*
 * Lists each distinct year and salesman pair from 销售订单_人员分析 in a single-select grid, with the name
 * taken from the employee table, and drives the other frames from it. Choosing a row saves year
 * and ID in two text boxes, reloads the top frame with strLeft=Yes, and posts the main and below
 * frames with "year;id". Event=Delete in the query string removes all rows for the pair held in
 * those boxes, rebinds the grid and resets the other frames with an empty strLeft. Event=ShowAll
 * only rebinds.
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

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// personnel_left 的摘要说明。
	/// </summary>
	public class personnel_left : System.Web.UI.Page
	{
		System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		// 在此处放置用户代码以初始化页面
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用于显示页的用户代码
			if( Session["uid"]==null||Session["uid"].ToString()=="")//判断用户是否登陆入口页
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!this.IsPostBack)
			{
				ShowAll();
			}

			// Delegates attached to a control are not kept between requests, so the selection
			// handler is attached again on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			//处理工具条传来的消息
			EventDealWith();
			// These are reset only after EventDealWith has used the posted values; a selection
			// handler that runs after this point fills them again for the next render.
			SelectFirstData.Text="";
			SelectSecondData.Text="";

		}

        private void EventDealWith()
        {
            if(Request.QueryString["Event"]!=null)
            {
                switch(Request.QueryString["Event"].ToString())
                {
                    case "Delete":
                        // Points this frame's form back at the bare page, so the next submit does
                        // not carry Event=Delete and repeat the delete.
                        JSUtil.ExecuteBlock(this,"personnel_left.action=\"personnel_left.aspx\"");    //设置此页面的转向地址为空
                        //处理删除事件
                        if(Delete())
                        {
                            // After a successful delete, the top frame reloads without strLeft,
                            // which disables its edit and delete buttons. The main and below
                            // frames get an empty strLeft, which personnel_main treats as a
                            // request to clear its fields.
                            ShowAll();        //重新显示此页面全部数据
                            //框架一定要设置名称，左右框架刷新
                            //刷新右框架
                            JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnel_top.aspx\";");
                            //set
                            JSUtil.ExecuteStartup(this,
                                string.Format("parent.frames[\"frame_main\"].personnel_main.action=\"personnel_main.aspx?strLeft={0}\";",""));
                            //submit
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnel_main");


                            //刷新下框架
                            //set
                            JSUtil.ExecuteStartup(this,
                                string.Format("parent.frames[\"frame_below\"].personnel_below.action=\"personnel_below.aspx?strLeft={0}\";",""));
                            //submit
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnel_below");

                        }
                        break;

                    case "ShowAll":
                        JSUtil.ExecuteBlock(this,"personnel_left.action=\"personnel_left.aspx\"");    //设置此页面的转向地址为空
                        //显示全部
                        ShowAll();
                        break;
                }//end Switch
            }//end if
        }//end event
		//删除数据
		private bool Delete()
		{
			System.Data.SqlClient.SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			sqlConnection1.Open();

			// Removes every row for the year and salesman pair, so all table rows behind one grid
			// line go at once; both values are passed as parameters.
			sqlCommand1.CommandText="delete from 销售订单_人员分析 where  年=@Year and 销售员=@SalesID";
			sqlCommand1.Parameters.Add("@Year",SelectFirstData.Text);
			sqlCommand1.Parameters.Add("@SalesID",SelectSecondData.Text);
			
			try
			{
				sqlCommand1.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress.ToString(),270,null,"删除表“销售订单_人员分析”中记录成功！");
			}
			catch(Exception e)
			{
				// On failure the connection is closed here and the error text is shown. Returning
				// false makes EventDealWith skip the grid and frame refresh.
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"删除记录出错，请重试！"+e.Message);
				return false;
			}

			this.sqlConnection1.Close();
			return true;
		}


		//显示全部
		private void ShowAll()
		{
			// DISTINCT folds the several rows a year and salesman can have into one grid line. The
			// inner join drops rows whose salesman has no matching 其它编号, so those rows can never
			// be selected or deleted here. The aliases must equal the DataField names set in
			// personnel_left_Init.
			string strSql=" SELECT distinct 销售订单_人员分析.年 AS 年度, 销售订单_人员分析.销售员 AS 业务员编号,基础信息_员工编号.员工姓名 AS 姓名  "
				+" FROM 销售订单_人员分析 INNER JOIN "
				+" 基础信息_员工编号 ON "
				+" 销售订单_人员分析.销售员 = 基础信息_员工编号.其它编号 "
				+" ORDER BY 销售订单_人员分析.年, 销售订单_人员分析.销售员 ";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSql,"销售订单_人员分析");
			ShowDataGrid(DB.theDataSet.Tables["销售订单_人员分析"]);
		}

		//根据表中内容，显示datagrid
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] strText=new string[3];

			// With nothing selected, the boxes are emptied and no frame is told to change.
			if(DataGridPro1.SelectedItemCount==0)
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				return;
			}

			int i=DataGridPro1.GetFirstSelectedItemIndex();

			strText[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			strText[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[1]);
			
			SelectFirstData.Text=strText[0].Trim();
			// The "year;id" string sent below is built from the untrimmed cell text and
			// URL-encoded, so the ';' arrives intact and personnel_main can split on it.
			SelectSecondData.Text=strText[1].Trim();

			//刷新右框架
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnel_top.aspx?strLeft=Yes\";");
		
			//set
			JSUtil.ExecuteStartup(this,
				"parent.frames[\"frame_main\"].personnel_main.action=\"personnel_main.aspx?strLeft="
				+Server.UrlEncode(strText[0]+";"+strText[1])+"\";");
			//submit
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnel_main");

			//刷新下框架
			//set
			JSUtil.ExecuteStartup(this,
				"parent.frames[\"frame_below\"].personnel_below.action=\"personnel_below.aspx?strLeft="
				+Server.UrlEncode(strText[0]+";"+strText[1])+"\";");
			//submit
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnel_below");
		}
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
		/// personnel_left_Init has to be attached by then.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.personnel_left_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load. The column order puts the year at cell 0 and the
		/// salesman ID at cell 1, which the selection handler reads; single selection means only
		/// the first selected row counts.
		/// </summary>
		private void personnel_left_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn boundcolumn;
			string[] sArray=new string[3]{"年度","业务员编号","姓名"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			
			for (int i = 0; i <= sArray.GetUpperBound(0); i++)  
			{ 
				boundcolumn= new System.Web.UI.WebControls.BoundColumn();
				boundcolumn.HeaderText=sArray[i];
				boundcolumn.DataField=sArray[i];
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}
		}
	} //end class
} //end namespace
