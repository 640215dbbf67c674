/*
 * Lists user-log rows whose menu number is 68, newest first, in a DataGridPro grid, but only after
 * checking that the session has a user id. The Init handler builds four bound grid columns before
 * Page_Load binds the query reader to them. Paired helpers find the first creation entry and the
 * latest edit entry for the selected child item, then write when it happened and which account did
 * it into Label1.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_recordquery_frame.
	/// </summary>
	public class bomedit_recordquery_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Both connections read the same app setting. The log-number lookups use the second one
		/// and the display queries use the first, and each method opens and closes its connection
		/// itself.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// The reader must still be open when DataBind runs, so callers close it only after this
		/// returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource= dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{//在下面DataGrid中显示查询结果
			
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText = "select * from 基础信息_用户日志 where 菜单编号=68 order by 日志时间 DESC ";

			sqlConnection1.Open();
			SqlDataReader dataReader;
			try
			{
				dataReader = myCommand.ExecuteReader();
			
			}
			catch
			{
				// A failing query shows an alert instead of throwing, and the grid is left
				// unbound.
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private int GetLogNum1()
		{
			int LogNum=-1;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection2;
			// MIN always returns one row. With no matching entry its value is NULL, which reads as
			// an empty string, so the method returns -1. The pattern uses the parent number from
			// Session and the selected row from ViewState, and both must be set or ToString
			// throws.
			myCommand.CommandText = "select  MIN(顺序编号)  from 基础信息_用户日志 where 菜单编号=68 and 事件描述 like @pattern ";
			myCommand.Parameters.Add("@pattern", SqlDbType.NVarChar).Value = string.Format("子项编号增加成功！（{0}，{1}）%",Session["MaterielNumber_parent"].ToString(),this.ViewState["selectedrowstrs"].ToString());
			sqlConnection2.Open();
			SqlDataReader dataReader;
			dataReader = myCommand.ExecuteReader();
		
			while (dataReader.Read())
			{
				if(dataReader[0].ToString()=="")
				{
					sqlConnection2.Close();
					return -1;
				}
				LogNum=int.Parse(dataReader[0].ToString());
			}
	
			dataReader.Close();
			sqlConnection2.Close();
			return LogNum;
		}

		private void SetLbladd()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			
			if(GetLogNum1()==-1)
				return;

			// The lookup runs a second time here to get the sequence number for the query.
			myCommand.CommandText = string.Format("select  日志时间,用户帐号,事件描述   from 基础信息_用户日志 where 顺序编号={0}",GetLogNum1());

			sqlConnection1.Open();
			SqlDataReader dataReader;
			dataReader = myCommand.ExecuteReader();

			while (dataReader.Read())
			{
				// Remove(0,9) drops the nine characters before the full-width parenthesis. For
				// example, "子项编号增加成功！（P，C）" becomes "（P，C）", which then follows the label's own
				// "子项编号" prefix.
				Label1.Text ="子项编号"+ dataReader[2].ToString().Remove(0,9)+"的建立时间为"+dataReader[0].ToString()+"！\n由"+dataReader[1].ToString()+"建立！\n";
			
			}
		
			dataReader.Close();
			sqlConnection1.Close();

		}

		private int GetLogNum2()
		{
			int LogNum=-1;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection2;
			// MAX picks the latest edit entry, which is matched only by the selected row value.
			myCommand.CommandText = "select  MAX(顺序编号)  from 基础信息_用户日志 where 菜单编号=68 and 事件描述 like @pattern ";
			myCommand.Parameters.Add("@pattern", SqlDbType.NVarChar).Value = string.Format("子项编号修改成功！（{0}）%",this.ViewState["selectedrowstrs"].ToString());
			sqlConnection2.Open();
			SqlDataReader dataReader;
			dataReader = myCommand.ExecuteReader();
		
			while (dataReader.Read())
			{
				if(dataReader[0].ToString()=="")
				{
					sqlConnection2.Close();
					return -1;
				}
				LogNum=int.Parse(dataReader[0].ToString());
			}
	
			dataReader.Close();
			sqlConnection2.Close();
			return LogNum;
		}

		private void SetLbledit()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			
			if(GetLogNum2()==-1)
				return;

			myCommand.CommandText = string.Format("select  日志时间,用户帐号,事件描述  from 基础信息_用户日志 where 顺序编号={0}",GetLogNum2());

			sqlConnection1.Open();
			SqlDataReader dataReader;
			dataReader = myCommand.ExecuteReader();

			while (dataReader.Read())
			{
				// The edit line replaces the label while it still holds the no-log text. Otherwise
				// it is appended after any creation line.
				if(Label1.Text.ToString().Trim()=="这条记录没有日志文件！")
					Label1.Text ="子项编号"+ dataReader[2].ToString().Remove(0,9)+"最后一次修改时间为"+dataReader[0].ToString()+"！\n由"+dataReader[1].ToString()+"修改！\n";

				else
					Label1.Text +="子项编号"+ dataReader[2].ToString().Remove(0,9)+"最后一次修改时间为"+dataReader[0].ToString()+"！\n由"+dataReader[1].ToString()+"修改！\n";

			}
		
			dataReader.Close();
			sqlConnection1.Close();

		}





		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.End stops the request, so ShowAll never runs for a visitor without a user
			// id.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}

			ShowAll();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run first so that the Init handler is attached before
			// base.OnInit raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bomedit_recordquery_frame_Init);

		}
		#endregion

		private void bomedit_recordquery_frame_Init(object sender, System.EventArgs e)
		{//初始化"DataGridPro1"
			

			// Each header is also used as the DataField, so every column binds to the result
			// column with the same name.
			string []ColumnHeaders=new System.String[]{"日志时间","用户帐号","网络地址","事件描述"};//初始列标题
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			BoundColumn myBoundColumn;//创建一列
		
			for(int i=0;i<=ColumnHeaders.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();//创建一列
				myBoundColumn.HeaderText=ColumnHeaders[i];
				myBoundColumn.DataField=ColumnHeaders[i];//绑定列
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);//添加到DataGrid的列集里
			}
			DataGridPro1.bAllowSelection = false;//不允许选定一行
			DataGridPro1.theDataGrid.Width=480;
		}
	}
}
