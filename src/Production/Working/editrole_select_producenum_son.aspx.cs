/*
 * Fills a picker grid from 物料档案_基本档案 joined to 物料档案_控制档案 on 物料编号, keeping rows whose 购制 is P, M or
 * W, whose 库存 is 'S' and whose 使用状态 is not '4', and hands a double-clicked row back through
 * session state. Init wires the double-click handler and builds the bound columns. Load binds the
 * grid on the first request, then acts on a one-shot Session["Event"] flag that other frames set
 * before resubmitting this page. The double-click stores the row's first two cells and closes the
 * window.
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
	/// editrole_select_producenum_son_main 的摘要说明。
	/// </summary>
	public class editrole_select_producenum_son_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,30";
				this.ShowAll();
			}
			// Session["Event"] is shared by the frames, so each handled case removes it; values
			// not listed stay in the session for whichever page reads them.
			if(Session ["Event"]!=null){
				switch(Session ["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session.Remove("Event");
						break;
					// Only clears the flag; the grid keeps the rows it was last bound with.
					case "Search":
						Session.Remove("Event");
						break;
					case "editrole_main_B_son_b":
						Session.Remove("Event");
						this.ViewState.Add("editrole_main_B_son_b","true");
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
			this.Init += new System.EventHandler(editrole_select_producenum_son_main_Init);
		}
		#endregion

		/// <summary>
		/// There is one connection per page instance, and ShowAll opens and closes it around each
		/// read, so it must be closed before the next Open.
		/// </summary>
		SqlConnection sqlconnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//输出所有
		private void ShowAll()
		{
			SqlCommand ShowAllCommand=new SqlCommand();
			ShowAllCommand.CommandText=
				"  SELECT 物料档案_基本档案.物料编号 , 物料档案_基本档案.购制 , 物料档案_基本档案.物料名称 , "+
				" 物料档案_基本档案.物料规格  "+
				"  FROM 物料档案_基本档案  ,物料档案_控制档案  "+
				" WHERE ( 物料档案_基本档案.购制 in ( 'P','M','W' ) ) and  ( 物料档案_基本档案.库存 = 'S' ) and  "+ 
				" (物料档案_控制档案.使用状态 <> '4' )   and   物料档案_基本档案.物料编号=物料档案_控制档案.物料编号"+
				"      ORDER BY 物料档案_基本档案.物料编号         ASC ";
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
			String[] strRow = new String[2];
			// Cells follow the order the columns were added in Init, not the SELECT order, so cell
			// 0 is 物料编号 and cell 1 is 物料名称.
			strRow[0]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
			strRow[1]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();
			Session.Add("strRow",strRow);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}

		private void editrole_select_producenum_son_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			//创建数据绑定列
			BoundColumn bndColumn;
			String[] strHeaders={
	                            "物料编号",
								"物料名称",
								"物料规格",
								"购制"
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
