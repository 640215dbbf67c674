/*
 * Lists every row of 基础信息_备注主表, ordered by 组群码, in a picker grid and hands a double-clicked row
 * back through Session["strRow4"]. Init builds two bound columns and wires the double-click
 * handler. Load binds all rows on the first request, then handles the one-shot Session["Event"]
 * flag that another frame sets before this page is resubmitted.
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
	/// editrole_select_producenum_son_4_main 的摘要说明。
	/// </summary>
	public class editrole_select_producenum_son_4_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,30";
				this.ShowAll();
			}
			// A "ShowAll" flag rebinds the grid and is removed so later postbacks don't rebind
			// again; "Search" is removed without rebinding.
			if(Session ["Event"]!=null){
				switch(Session ["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session.Remove("Event");
						break;
					case "Search":
						Session.Remove("Event");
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
			this.Init += new System.EventHandler(editrole_select_producenum_son_4_main_Init);

		}
		#endregion

		SqlConnection sqlconnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//输出所有
		private void ShowAll()
		{
			SqlCommand ShowAllCommand=new SqlCommand();
			ShowAllCommand.CommandText=
				"SELECT  基础信息_备注主表.组群码 , 基础信息_备注主表.说明  "+
				"FROM 基础信息_备注主表  ORDER BY  基础信息_备注主表.组群码          ASC   ";
			ShowAllCommand.Connection=this.sqlconnection1;
			sqlconnection1.Open();
			// The reader is bound and closed before the connection is closed, which leaves the
			// single connection free for the next ShowAll.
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
			this.DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();	
		}

		private void DblclickRowd(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			/*执行双击选中操作*/
			String[] strRow4 = new String[2];
			// Cell 0 holds 组群码 and cell 1 holds 说明, following the order of strHeaders whatever
			// column the user clicked.
			strRow4[0]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
			strRow4[1]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();
			Session.Add("strRow4",strRow4);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}

		private void editrole_select_producenum_son_4_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			//创建数据绑定列
			BoundColumn bndColumn;
			String[] strHeaders={
	                            "组群码",
								"说明"
								};
			//根据strHeaders数组增加数据绑定列
			for(int i=0;i<strHeaders.Length;i++)
			{
				// Columns are added in Init so they exist before the grid binds in Load. DataField
				// equals the header, so each header must be a column name the SELECT returns.
				bndColumn=new BoundColumn();
				bndColumn.HeaderText=strHeaders[i];
				bndColumn.DataField=strHeaders[i];
				DataGridPro1.theDataGrid.Columns.Add(bndColumn);
			}
		}
	}
}
