/*
 * Lists every row of 工艺路线_资源编号, ordered by 资源编号, in a picker grid and hands a double-clicked row
 * back through Session["strRow3"]. Init adds the two bound columns and the double-click handler
 * before Load runs. Load binds the grid on the first request, then acts on the one-shot
 * Session["Event"] flag. ShowAll opens the page's connection, binds a reader through ShowDataGrid
 * and closes both.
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
	/// editrole_select_producenum_son_3_main 的摘要说明。
	/// </summary>
	public class editrole_select_producenum_son_3_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,30";
				this.ShowAll();
			}
			// A "ShowAll" flag rebinds the grid and clears the flag; "Search" only clears it,
			// since this page has no filtered query. Other values stay in the session.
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
			this.Init += new System.EventHandler(editrole_select_producenum_son_3_main_Init);

		}
		#endregion

		/// <summary>
		/// The connection is created with the page from the BrametraSqlConnectionString app
		/// setting, and ShowAll opens and closes it around its one read.
		/// </summary>
		SqlConnection sqlconnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//输出所有
		private void ShowAll()
		{
			SqlCommand ShowAllCommand=new SqlCommand();
			ShowAllCommand.CommandText="  SELECT  工艺路线_资源编号.资源编号 , 工艺路线_资源编号.资源名称 "+
				"  FROM 工艺路线_资源编号   ORDER BY 工艺路线_资源编号.资源编号         ASC   ";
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
			this.DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();	
		}

		private void DblclickRowd(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			/*执行双击选中操作*/
			String[] strRow3 = new String[2];
			// The row is chosen by iMouseDblClickedRowIndex alone. Cell 0 is 资源编号 and cell 1 is
			// 资源名称, in the order the columns were added in Init.
			strRow3[0]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
			strRow3[1]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();

			Session.Add("strRow3",strRow3);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}

		private void editrole_select_producenum_son_3_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			//创建数据绑定列
			BoundColumn bndColumn;
			String[] strHeaders={
	                            "资源编号",
								"资源名称"
								};
			//根据strHeaders数组增加数据绑定列
			for(int i=0;i<strHeaders.Length;i++)
			{
				bndColumn=new BoundColumn();
				bndColumn.HeaderText=strHeaders[i];
				// DataField is the header text, so each header must match a column name the SELECT
				// returns; a mismatch fails at DataBind.
				bndColumn.DataField=strHeaders[i];
				DataGridPro1.theDataGrid.Columns.Add(bndColumn);
			}
		}
	}
}
