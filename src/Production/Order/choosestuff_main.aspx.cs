/*
 * Lists stockable materials in a DataGridPro for picking and hands the double-clicked row's
 * details back through Session. choosestuff_main_Init builds four bound columns on every request
 * and hooks the double-click handler. Page_Load binds all rows on first load and rebinds when
 * Session["Event"] asks for ShowAll or Search. DblclickRowd reads the row's cells, runs three
 * single-value lookups that share sqlConnection1, stores a six-element array under ArrID_Name,
 * sets window.returnValue and closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	/// <summary>
	/// Summary description for choosestuff_main.
	/// </summary>
	public class choosestuff_main : System.Web.UI.Page
	{      
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        
		//连接数据库
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
      	//显示查找的数据
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The reader is bound while still open; callers close it and the connection only after
			// DataBind has consumed the rows.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		
		//显示所有数据
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand scmd=new System.Data.SqlClient.SqlCommand();
			// Materials must have 库存 'S', a 购制 other than 'P' and a 使用状态 other than 4;
			// ShowSearchResult applies the same filter.
			scmd.CommandText = "SELECT 物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_基本档案.购制,物料档案_基本档案.物料规格 FROM 物料档案_基本档案,物料档案_控制档案 WHERE ( 物料档案_基本档案.物料编号=物料档案_控制档案.物料编号 and  (物料档案_基本档案.库存='S' and 物料档案_基本档案.购制<>'P'))  and 物料档案_控制档案.使用状态<>4";
			scmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader = scmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		
		//显示查找结果
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand scmd = new System.Data.SqlClient.SqlCommand();
			scmd.Connection = sqlConnection1;
			scmd.CommandText = "SELECT 物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_基本档案.购制,物料档案_基本档案.物料规格 FROM 物料档案_基本档案,物料档案_控制档案 ";
			scmd.CommandText = scmd.CommandText + "where (( 物料档案_基本档案.物料编号=物料档案_控制档案.物料编号 and  (物料档案_基本档案.库存='S' and 物料档案_基本档案.购制<>'P'))  and 物料档案_控制档案.使用状态<>4) and ";
			scmd.CommandText = scmd.CommandText+ "(物料档案_基本档案.物料编号 like @arg ";
			scmd.CommandText = scmd.CommandText + "or 物料档案_基本档案.物料名称 like @arg or  物料档案_基本档案.购制 like @arg or 物料档案_基本档案.物料规格 like @arg)";
			// The search text is wrapped in % on both sides and may match any of the four columns.
			// For example, "12" finds rows whose number, name, 购制 or spec contains 12.
			// Session["EventArg"] must be non-null, or ToString throws.
			scmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@arg", "%"+ Session["EventArg"].ToString() +"%"));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader = scmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
          

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On a first request that also finds Session["Event"] set, the grid is bound twice and
			// the second result replaces the first.
			if(!IsPostBack)
			{
				ShowAll();
			}
			if(Session["Event"] != null)
			{
                switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Resetting the key makes each requested event run once.
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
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
            this.Init += new EventHandler(choosestuff_main_Init);
		}
		#endregion

		//获得要返回的出料仓库、使用单位、反推日期
		private string DefaultSave(string stuffID)
		{
			string strSave=null;
			System.Data.SqlClient.SqlCommand ssqlc = new System.Data.SqlClient.SqlCommand();
			ssqlc.Connection = sqlConnection1;
			sqlConnection1.Open();
			ssqlc.CommandText="select 物料档案_基本档案.缺省仓库,仓储库存_仓库编号.仓库名称  from  物料档案_基本档案,仓储库存_仓库编号  where 物料编号=@stuffID and 物料档案_基本档案.缺省仓库=仓储库存_仓库编号.仓库编号";
			ssqlc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stuffID", stuffID));
            System.Data.SqlClient.SqlDataReader dr=ssqlc.ExecuteReader();
			if(dr.Read())
			{
				// The warehouse code and name are joined with " . ", so "W01" and "Main" give "W01
				// . Main".
				strSave = dr[0].ToString() + " . "+ dr[1].ToString();	
			}
			dr.Close();
			sqlConnection1.Close();
			// When no row matches, an empty string is returned instead of null, so the array slot
			// passed back is never null.
			if(strSave != null)
			{
				return strSave;
			}
			else
			{
				return "";
			}
		}

		private string UnitSave(string stuffID)
		{
			string strSave=null;
			System.Data.SqlClient.SqlCommand ssqlc = new System.Data.SqlClient.SqlCommand();
			ssqlc.Connection = sqlConnection1;
			sqlConnection1.Open();
			ssqlc.CommandText="select 库存单位  from  物料档案_数量档案  where 物料编号=@stuffID";
			ssqlc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stuffID", stuffID));
            System.Data.SqlClient.SqlDataReader dr=ssqlc.ExecuteReader();
			if(dr.Read())
			{
				strSave = dr[0].ToString();
			}
			dr.Close();
			sqlConnection1.Close();
			if(strSave != null)
			{
				return strSave;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Returns the material's MRP提前期 as text, or an empty string when the material has no
		/// control row.
		/// </summary>
		private string ReduDate(string stuffID)
		{
			string strSave=null;
			System.Data.SqlClient.SqlCommand ssqlc = new System.Data.SqlClient.SqlCommand();
			ssqlc.Connection = sqlConnection1;
			sqlConnection1.Open();
			ssqlc.CommandText="select MRP提前期  from  物料档案_控制档案  where 物料编号=@stuffID";
			ssqlc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stuffID", stuffID));
            System.Data.SqlClient.SqlDataReader dr=ssqlc.ExecuteReader();
			if(dr.Read())
			{
				strSave = dr[0].ToString();
			}
			dr.Close();
			sqlConnection1.Close();
			if(strSave != null)
			{
				return strSave;
			}
			else
			{
				return "";
			}
		}

		private void choosestuff_main_Init(object sender, EventArgs e)
		{
			// Add custom initialization here
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			// These names serve both as headers and as DataField, so they must equal the column
			// names selected in ShowAll and ShowSearchResult.
			string [] ColumnsName=new string[4];
            ColumnsName[0] = "物料编号";
			ColumnsName[1] = "物料名称";
			ColumnsName[2] = "购制";
			ColumnsName[3] = "物料规格";
			// The grid's Session keys are cleared and alignment set only on the first request.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			//第一步，动态为每个列名添加boundcolumn
			for(int i=0;i<4;i++)
			{
				System.Web.UI.WebControls.BoundColumn bc=new BoundColumn();
				bc.HeaderText=ColumnsName[i];       //得到列名
				bc.DataField=ColumnsName[i];
                this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
       
		//响应DataGridPro1.OnDblClick，对双击选择的处理
		private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			String[] arrReturn=new String[6];
	       // Cells 0 to 2 follow the column order built in Init: number, name, 购制. Cell 0 also
	       // keys the three lookups, which open and close sqlConnection1 one after another.
	       arrReturn[0]=(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text).Trim();
			arrReturn[1]=(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text).Trim();
			arrReturn[2]=(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[2].Text).Trim();
			arrReturn[3]=DefaultSave((DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text).Trim());
			arrReturn[4]=UnitSave((DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text).Trim());
			arrReturn[5]=ReduDate((DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text).Trim());
			// Array layout: number, name, 购制, default warehouse, stock unit, MRP lead time.
			Session.Add("ArrID_Name",arrReturn);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
	}
}
