/*
 * Lists every row of 仓储库存_仓库编号 in a picker grid, or only those whose 仓库编号 contains the text in
 * Session["EventArg"], and hands a double-clicked row back through Session["strRow2"]. Init adds
 * two bound columns and the double-click handler. Load binds all rows on the first request, then
 * acts on the one-shot Session["Event"] flag that other frames set before resubmitting this page.
 * ShowAll and SearchResult share one connection, and both feed a reader into ShowDataGrid.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Microsoft.Web.UI.WebControls;

using System.Web.UI.WebControls.WebParts;
namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_select_producenum_son_2_main 的摘要说明。
	/// </summary>
	public class editrole_select_producenum_son_2_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,30";
				this.ShowAll();
			}
			if(Session ["Event"]!=null)
			{
				switch(Session ["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session.Remove("Event");
						break;
					case "Search":
						// Session["EventArg"] must be set before this flag arrives; if it is
						// missing, ToString on null throws NullReferenceException.
						this.SearchResult();
						Session.Remove("Event");
						break;
					case "editrole_main_B_son_b":
						Session.Remove("Event");
						this.ViewState.Add("editrole_main_B_son__b","true");
						break;
					default:
						break;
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(editrole_select_producenum_son_2_main_Init);
		}
		#endregion

		/// <summary>
		/// Each query method opens and closes this connection within its own call, so on a first
		/// request that also carries "Search", ShowAll has closed it before SearchResult opens it.
		/// </summary>
		SqlConnection sqlconnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// 根据搜索条件进行匹配
		/// </summary>
		private void SearchResult()
		{
			SqlCommand SearchCommand=new SqlCommand();
			SearchCommand.CommandText= @"   SELECT  仓储库存_仓库编号.仓库编号 ,    仓储库存_仓库编号.仓库名称  ";
			// The argument is passed as a parameter and wrapped in % on the server. For example,
			// "01" matches 仓库编号 values such as "01" and "A01B", an empty string matches every row,
			// and any % or _ in the text still act as wildcards.
			SearchCommand.CommandText=SearchCommand.CommandText +"FROM 仓储库存_仓库编号  where  仓储库存_仓库编号.仓库编号 like '%'+@EventArg+'%' "+
				"  ORDER BY 仓储库存_仓库编号.仓库编号          ASC ";
			SearchCommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			SearchCommand.Connection=this.sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader SearchDataReader=SearchCommand.ExecuteReader();
			this.ShowDataGrid(SearchDataReader);
			SearchDataReader.Close();
			sqlconnection1.Close();
		}
		/// <summary>
		/// 输出所有记录
		/// </summary>
		private void ShowAll()
		{
			SqlCommand ShowAllCommand=new SqlCommand();
			ShowAllCommand.CommandText= @"   SELECT  仓储库存_仓库编号.仓库编号 ,    仓储库存_仓库编号.仓库名称    ";
			ShowAllCommand.CommandText+="FROM 仓储库存_仓库编号    ORDER BY 仓储库存_仓库编号.仓库编号          ASC ";
			ShowAllCommand.Connection=this.sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader ShowAllDataReader=ShowAllCommand.ExecuteReader();
			this.ShowDataGrid(ShowAllDataReader);
			ShowAllDataReader.Close();
			sqlconnection1.Close();
			
		}
		/// <summary>
		/// 将SQL数据绑定到DataGrid之上
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// A data reader is forward-only, so DataBind must read it fully before the caller
			// closes it.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		
		private void DblclickRowd(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			/*执行双击选中操作*/
			String[] strRow2 = new String[2];
			strRow2[0]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
			strRow2[1]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();
			// Each picker in this folder writes its own session key (strRow, strRow2, strRow3,
			// strRow4), so their selections don't overwrite one another.
			Session.Add("strRow2",strRow2);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}

		private void editrole_select_producenum_son_2_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			//创建数据绑定列
			BoundColumn bndColumn;
			String[] strHeaders={
	                            "仓库编号",
								"仓库名称"
								};
			//根据strHeaders数组增加数据绑定列
			for(int i=0;i<strHeaders.Length;i++)
			{
				bndColumn=new BoundColumn();
				bndColumn.HeaderText=strHeaders[i];
				bndColumn.DataField=strHeaders[i];
				DataGridPro1.theDataGrid.Columns.Add(bndColumn);
			}
		}
	}
}
