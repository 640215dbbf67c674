/*
 * Product-code picker frame that lists 商品代码 and 代码名称 from 物料档案_商品代码. Selecting a row stores
 * "code.name" in Session["Selection"] and resubmits the top frame, which enables its 确定 button
 * from that key. Double-clicking a row stores the same text in Session["MatterNumber"] and closes
 * the dialog. The Init handler builds strs and the grid columns before Page_Load runs, and a
 * Session["Event"] set by the top frame triggers one reload or search before it is cleared.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.Item
{
	public class shang_code_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[]strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();	
				return;
			}
			//添加datagird选择改变响应函数
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//正常初始化界面

			if(this.Page.IsPostBack==false)
			{
				this.ShowAll();
			}

			//特殊事件处理
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll() ;
						Session["Event"]=null;
						break;
					case "Search":
						this.ShowSearchResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		}

		private void ShowSearchResult()
		{
			//===============
			string sqlCommand="SELECT  商品代码,代码名称  FROM 物料档案_商品代码"+" where 商品代码"+" like @EventArg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand=sqlCommand+"  or "+strs[i]+" like @EventArg";
			}
			SqlCommand sqlCommand1=new SqlCommand(sqlCommand,this.sqlConnection1);
			sqlCommand1.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader=sqlCommand1.ExecuteReader();
			this.ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			this.sqlConnection1.Close();
		}

		private void ShowAll()
		{
			string sqlCommand="SELECT  商品代码,代码名称  FROM 物料档案_商品代码";
			SqlCommand sqlCommand1=new SqlCommand(sqlCommand,this.sqlConnection1);
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader=sqlCommand1.ExecuteReader();
			this.ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			this.sqlConnection1.Close();
		}

		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{ 
			//获取选择的物料 
			int i=this.DataGridPro1.GetFirstSelectedItemIndex();
			// An index of -1 means no row is selected, so the selection is cleared and the top
			// frame is refreshed, which turns 确定 off.
			if(i==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shang_code_choose_top");
				return;
			}
			// Cells[0] and Cells[1] follow the order of strs, so code A01 named Bolt gives
			// "A01.Bolt".
			Session["Selection"]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text+"."+((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text;
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shang_code_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int i=9;
			i=this.DataGridPro1.GetFirstSelectedItemIndex();
			Session["MatterNumber"]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text+"."+((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text;
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.ID = "shang_code_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.shang_code_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request because dynamic columns are not kept across postbacks. The order
		/// of strs fixes which cell holds the code and which holds the name.
		/// </summary>
		private void shang_code_main_Init(object sender, System.EventArgs e)
		{
			//初始化界面
			if(this.Page.IsPostBack==false)
			{
				this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			strs=new string[2];
			strs[0]="商品代码";
			strs[1]="代码名称";
			//绑定
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=strs[i];
				boundColumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}


			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

		}

	}
}
