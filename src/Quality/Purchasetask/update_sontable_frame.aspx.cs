using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// update_sontable_frame 的摘要说明。
	/// </summary>
	public class update_sontable_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Exit;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds ;
		protected System.Data.DataTable DTable ;
		//'*****************************************************************************
		//'函数名:       ShowDataGrid
		//'参数：         (o) DT       DataTable类型，因为查询的结果返回到DataTable中
		//'功能描述"     DataGridPro显示具体方法。
		//'返回值说明     无
		//'是否在测试   已在测试
		//'更改历史      无
		//'*****************************************************************************
		private void ShowDataGrid(DataTable DT)
		{
			//DGPro显示
			for(int i=1; i<=DT.Rows.Count; i++)
			{
				// The first column is overwritten with a running sequence 1..n, so the stored 分类行号
				// values are not shown.
				DT.Rows[i-1]["分类行号（明细）"]=i;
			}
		
			DataGridPro1.DataSource = DT;                              //数据集
			DataGridPro1.DataBind();                                           //数据绑定
			// Only the first cell of each row is centred and coloured, to mark the key column.
			for(int i = 0; i <DataGridPro1.theDataGrid .Items.Count ;i++)       //颜色以及主键类型修改
			{
				//主键类型与其他的不同，要突出
				((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN", "center");
				((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].BackColor  = Color.LightSkyBlue;
			}

		}

		//'功能描述"     主表子表信息添加界面进入时将主表子表对应表显示形成 检验内容子表添加界面
		//'               
		//'返回值说明     无
		//'是否在测试   已在测试
		//'更改历史      无
		//'*****************************************************************************
		private void  Page_Init()
		{
			//sql命令
			string strSql= "SELECT top 0 质量检验_内容子表.分类行号 as '分类行号（明细）',质量检验_内容子表.说明,质量检验_内容子表.检验内容编号,质量检验_内容子表.主表行号,质量检验_内容子表.行号 FROM 质量检验_内容子表";
			//与数据库连接
			DBZenberia DB=new DBZenberia();
			//发出sql命令
			DB.ExecuteSelectCommand(strSql ,"质量检验_内容子表");
			//返回DataTable
			DTable = DB.theDataSet.Tables["质量检验_内容子表"]; 
			//显示DataGridPro
			ShowDataGrid(DTable);
		}

		//私有函数

		//'*****************************************************************************
		//'函数名:       ShowThinItems
		//'参数：         (o) strWhere 查询参数 
		//'
		//'功能描述"     控制面板或者修改详细报检单时的主表子表显示界面
		//'               
		//'返回值说明     无
		//'是否在测试   已在测试
		//'更改历史      无
		//'*****************************************************************************
		private void ShowThinItems(string strWhere,string strID)
		{	
			//显示该明细记录的训练子表记录
			//sql命令
			//以主表的编号为where条件，查询子表的相关信息
			string strSql =string.Format ("SELECT  质量检验_内容子表.分类行号 as '分类行号（明细）',质量检验_内容子表.说明,质量检验_内容子表.检验内容编号,质量检验_内容子表.主表行号,质量检验_内容子表.行号 FROM 质量检验_内容子表 where   质量检验_内容子表.检验内容编号='{0}' and  质量检验_内容子表.主表行号='{1}'",strWhere.Replace("'", "''"),strID.Replace("'", "''"));
			//与数据库连接
			DBZenberia DB=new DBZenberia();
			//发出sql命令
			DB.ExecuteSelectCommand(strSql ,"质量检验_内容子表");
			//返回DataTable
			DTable = DB.theDataSet.Tables["质量检验_内容子表"]; 
			//显示DataGridPro
			ShowDataGrid(DTable);
			//清空传过来的值
			Session["ThinRowNumber"] = null;
		}


		//'*****************************************************************************
		//'函数名:       Page_Load
		//'参数：         (o) sender 在窗体模块级说明
		//'             (o) e      在窗体模块级说明
		//'功能描述"     页面载入时插入设置的函数。
		//'返回值说明     无
		//'是否在测试   已在测试
		//'更改历史      无
		//'*****************************************************************************
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//获取此界面的TestContent值，依照其取值再调用方法
			if(Session["TestContentNumber"] != null && Session["TestContentNumber"].ToString() != "" && Session["ThinRowNumber"] != null && Session["ThinRowNumber"].ToString() != "")
				{
					//调用以行号为参数查询的方法。
					ShowThinItems (Session["TestContentNumber"].ToString(),Session["ThinRowNumber"].ToString());
				}
				else
				{
					Page_Init();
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
			this.Exit.Click += new System.EventHandler(this.Exit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.update_sontable_frame_Init);

		}
		#endregion

		//事件响应的函数
		//'*****************************************************************************
		//'函数名:       Exit_Click
		//'参数：         (o) sender 在窗体模块级说明
		//'             (o) e      在窗体模块级说明
		//'功能描述"     事件响应的函数。
		//'返回值说明     无
		//'是否在测试   已在测试
		//'更改历史      无
		//'*****************************************************************************
		private void Exit_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseWindow (this);
		}		

		//'*****************************************************************************
		//'函数名:       update_sontable_frame_Init
		//'参数：         (o) sender 在窗体模块级说明
		//'             (o) e      在窗体模块级说明
		//'功能描述"     页面Init时设置，在这里定义下面DataGrid显示的值。
		//'返回值说明     无
		//'是否在测试   未在测试
		//'更改历史      无
		//'*****************************************************************************
		private void update_sontable_frame_Init(object sender, System.EventArgs e)
		{
			//初始化DGPro
			DataGridPro1.bAllowSelection = false;
			// Widths are listed in the same order as the columns added below.
			DataGridPro1.szColumnsWidth = "98,320";
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			//报检单明细查询字段                    
			strShowFileds = new string[2];
			strShowFileds[0]="分类行号（明细）";
			strShowFileds[1]="说明";

			//设置显示框体的列
			BoundColumn bcolumn;
			// Columns are added in Init so they exist before data binding in Load. DataField must
			// match the alias used in the queries.
			for( int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
			{ 
				bcolumn = new BoundColumn();
				bcolumn.HeaderText = strShowFileds[i];
				bcolumn.DataField = strShowFileds[i]; //该列对应的数据字段
				DataGridPro1.theDataGrid.Columns.Add(bcolumn);
			}
			//为了保留原数据中的字段名称，将其名称强制赋值为此字段，防止在曾DG上的删除
			strShowFileds[0]="分类行号 as '分类行号（明细）'";
		}
	}
}
