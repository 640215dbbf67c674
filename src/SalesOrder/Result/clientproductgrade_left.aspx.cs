/*
 * Lists the distinct year, client, product and currency key rows of the 销售订单_客户产品 table in a grid,
 * and lets the user pick or delete one. Selecting a row copies its four key cells into the four
 * text boxes, sets Session "Toolbar" and posts that key as strLeft to the main and below frames,
 * then resubmits the top frame. A Delete event reads the same four text boxes to choose the row to
 * remove, then reloads the grid and posts an empty strLeft to the other frames. Page_Load
 * subscribes the grid handler, then handles the event, then clears the boxes; Delete depends on
 * running before that clearing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;


using brametra.CustomControl;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// Summary description for clientproductgrade_left.
	/// </summary>
	public class clientproductgrade_left : System.Web.UI.Page
	{
		/// <summary>
		/// Each page request gets its own connection; only Delete opens it, and it closes it again
		/// whether or not the delete succeeds.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected System.Web.UI.WebControls.TextBox SelectFourthData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty "uid" session value sends the user to the login page, and nothing
			// below runs for that request.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// The grid is queried and bound only on the first request; later posts rebind it only
			// when the Event query string asks for it.
			if(IsPostBack == false)
			{
				ShowAll();
			}
			// Each request builds a new page object, so the subscription is not kept and has to be
			// made on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			EventDealWith();

			// Delete has already read these boxes by this point. They are blank in the returned
			// page unless the selection handler fills them after this runs.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
			SelectFourthData.Text="";
		}
		
		private void EventDealWith()
		{
			if(Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString() )
				{
					case "Delete":
						// The form action is reset to the bare page name so that the next postback
						// carries no Event query string and does not run the delete again.
						JSUtil.ExecuteBlock(this,"clientproductgrade_left.action=\"clientproductgrade_left.aspx\"");
						if(false != Delete())
						{
							ShowAll();
							// An empty strLeft makes the main frame blank its fields (its
							// Page_Load checks for a blank strLeft), so neither detail frame keeps
							// showing the deleted row.
							JSUtil.ExecuteStartup(this, String.Format("parent.frames[\"frame_main\"].clientproductgrade_main.action=\"clientproductgrade_main.aspx?strLeft={0}\";","" )  );  //明细表
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientproductgrade_main");
							JSUtil.ExecuteStartup(this, String.Format("parent.frames[\"frame_below\"].clientproductgrade_below.action=\"clientproductgrade_below.aspx?strLeft={0}\";","" )  );   //子明细表
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientproductgrade_below");
						}
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"clientproductgrade_left.action=\"clientproductgrade_left.aspx\"");
						ShowAll();
						break;
					default:
						break;
				}
			}		
		}


		/// <summary>
		/// Removes every row whose year, client, product and currency match the four text boxes,
		/// using SQL parameters. It returns true even when no row matches. On an exception it
		/// alerts the message and closes the connection before returning false, so the caller skips
		/// the reload.
		/// </summary>
		private bool Delete()
		{
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection=sqlConnection1;	//建立连结命令实例
			sqlConnection1.Open();  //打开连结
			MyCommand.CommandText="delete from 销售订单_客户产品 where  年=@Year and 客户编号=@ClientID and 物料编号=@ProductID and 货币名称=@Currency";
			MyCommand.Parameters.Add(new SqlParameter("@Year", SelectFirstData.Text));
			MyCommand.Parameters.Add(new SqlParameter("@ClientID", SelectSecondData.Text));
			MyCommand.Parameters.Add(new SqlParameter("@ProductID", SelectThirdData.Text));
			MyCommand.Parameters.Add(new SqlParameter("@Currency", SelectFourthData.Text));
			try
			{
				MyCommand.ExecuteNonQuery(); //执行SQL命令 
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,310,null,"删除表“销售订单_客户产品”中记录成功！");
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！" + er.Message );
				sqlConnection1.Close(); //关闭连结
				return false;
			}
			sqlConnection1.Close(); //关闭连结
			return true;
		}

		/// <summary>
		/// Builds "select distinct" from the four column expressions: clF[0] comes first, then the
		/// loop appends clF[1] to clF[2] and clF[3], since GetUpperBound(0) is 3. The aliases 年度,
		/// 产品编号 and 币别, together with 客户编号, must equal the DataField names set in
		/// clientproductgrade_left_Init, or the bound columns find no data. Distinct collapses rows
		/// that share all four values, and the order by sorts on the same four columns.
		/// </summary>
		private void ShowAll()//获取DataGrid里面的数据 ---
		{
			string []clF = new String [4];
			clF[0] = "销售订单_客户产品.年  as   年度";
			clF[1] = "销售订单_客户产品.客户编号";
			clF[2] = "销售订单_客户产品.物料编号  as  产品编号";
			clF[3] = "销售订单_客户产品.货币名称  as  币别";
						
			string strSql;
			strSql = "select distinct " + clF[0] ;
			for(int i=1; i <= clF.GetUpperBound(0); i++)
			{
				strSql = strSql + "," + clF[i];
			}
			strSql = strSql + "  from  销售订单_客户产品 order by 销售订单_客户产品.年,销售订单_客户产品.客户编号,销售订单_客户产品.物料编号,销售订单_客户产品.货币名称";
			DBZenberia theDB = new DBZenberia();
			theDB.ExecuteSelectCommand(strSql,"销售订单_客户产品");

			//显示Grid数据
			ShowDataGrid(theDB.theDataSet.Tables["销售订单_客户产品"]);
		}
               



		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;  
			DataGridPro1.DataBind();
		}
		

		/// <summary>
		/// Only the first selected row is used. Cells 0 to 3 follow the column order built in Init:
		/// year, client, product, currency. If row values are 2024, C01, P9 and RMB, both frames
		/// receive strLeft as the URL-encoded form of "2024;C01;P9;RMB", which the main frame
		/// splits on ';'.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool [] arr_bSelection,int iMouseClickedRowIndex)
		{
			string []strTemp = new String[4];

			// When nothing is selected, the boxes are cleared so that a following Delete matches
			// no row.
			if(DataGridPro1.SelectedItemCount ==0)
			{
				this.SelectFirstData.Text = "";
				this.SelectSecondData.Text = "";
				this.SelectThirdData.Text = "";
				this.SelectFourthData.Text = "";
				return;
			}
				
			int temp;

			temp =DataGridPro1.GetFirstSelectedItemIndex();
			// The top frame, submitted at the end of this method, sees this session value, enables
			// Edit and Delete, and then clears the value.
			this.Session.Add("Toolbar","btnEditDelete");                    //从层次管理模式来的提示信息 
				
			strTemp[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[temp].Cells[0]);//得到年
			strTemp[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[temp].Cells[1]);//得到客户编号
			strTemp[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[temp].Cells[2]);//得到物料编号
			strTemp[3] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[temp].Cells[3]);//得到货币名称
	
			SelectFirstData.Text = strTemp[0].Trim();
			SelectSecondData.Text =strTemp[1].Trim();
			SelectThirdData.Text =strTemp[2].Trim() ;
			SelectFourthData.Text =strTemp[3].Trim();

			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].clientproductgrade_main.action=\"clientproductgrade_main.aspx?strLeft=" + Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2]+";"+strTemp[3])+"\";" );  //明细表
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientproductgrade_main");

			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].clientproductgrade_below.action=\"clientproductgrade_below.aspx?strLeft=" + Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2]+";"+strTemp[3])+"\";" );  //子明细表
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientproductgrade_below");

			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientproductgrade_top");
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
			this.Init += new System.EventHandler(this.clientproductgrade_left_Init);
		}
		#endregion

		/// <summary>
		/// Adds the bound columns during Init so they exist before any DataBind. Each column's
		/// header and field share one name, and their order fixes the cell indexes the selection
		/// handler reads.
		/// </summary>
		private void clientproductgrade_left_Init(object sender, System.EventArgs e)
		{
			String cT = "年度,客户编号,产品编号,币别";
			System.Web.UI.WebControls.BoundColumn myBoundColumn;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			String[] strSplitArr=cT.Split(new Char[] {','});
			for (int i=0;i<=strSplitArr.GetUpperBound(0);i++)
			{
				myBoundColumn = new System.Web.UI.WebControls.BoundColumn(); 
				myBoundColumn.HeaderText = strSplitArr[i];
				myBoundColumn.DataField = strSplitArr[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}

		}
	}
}
