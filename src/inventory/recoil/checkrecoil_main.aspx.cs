/*
 * Shows the rows of 仓储库存_开工数量 matched by a filter and lets the user enter counts and save them.
 * The filter comes in Request["strWhere"], which PreRender writes back as a hidden field. As a
 * result every postback reloads the rows and caches them in ViewState before any command runs.
 * Commands arrive in Session["Event"]: Edit turns the count column into input boxes, Save reads
 * the posted boxes and writes changed counts, and Cancel shows the cached table again.
 */
namespace brametra.inventory.recoil 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		checkrecoil_main 的摘要说明。
	/// </summary>
	public class checkrecoil_main : System.Web.UI.Page
	{
		/// <summary>
		/// Its columns are added in checkrecoil_main_Init, and cell indices follow that order.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			} 
			//赋值
			if(Request["strWhere"] != null )
			{	//调用记录集的初始化 
				// Reloading here replaces ViewState["theDTable"], so the handlers below work on
				// freshly queried rows.
				DataGridPro_Init(Request["strWhere"].ToString());
				ViewState["strWhere"]=Request["strWhere"].ToString();
			}
			//事件状态值
			if( Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{	
					case "Edit":
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "Save":
						// DataGridPro_ToTable must run first because it sets `theDTable`, which
						// EditSave reads.
						DataGridPro_ToTable();
						EditSave();
						Session["Event"] = null;
						break;
					case "Cancel":      
						// Binding the cached table again brings back plain text cells in place of
						// the input boxes.
						theDTable=(DataTable)ViewState["theDTable"];
						ShowDataGrid(theDTable);
						Session["Event"] = null;
						break;
				} 
			}   
		}

		/// <summary>
		/// 保存
		/// </summary>
		private void EditSave()
		{
			string strTemp="";
			// An empty filter saves nothing, so the whole table is never updated at once.
			if(ViewState["strWhere"].ToString()=="")  return;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{//替换值
				// DBNull and 0 are both set to DBNull, so a zero count counts as not entered. A
				// row updates only when 盘点数量 is not empty and differs from 结束数量 as text: 12
				// against 10 updates, while 0 is skipped.
				theDTable.Rows[i]["盘点数量"]=Convert.IsDBNull(theDTable.Rows[i]["盘点数量"]) || Convert.ToDouble(theDTable.Rows[i]["盘点数量"])==0?System.DBNull.Value:theDTable.Rows[i]["盘点数量"];
				theDTable.Rows[i]["结束数量"]=Convert.IsDBNull(theDTable.Rows[i]["结束数量"]) || Convert.ToDouble(theDTable.Rows[i]["结束数量"])==0?System.DBNull.Value:theDTable.Rows[i]["结束数量"];
				if(theDTable.Rows[i]["盘点数量"].ToString() !=theDTable.Rows[i]["结束数量"].ToString() && theDTable.Rows[i]["盘点数量"].ToString()!="")
				{//不一样而且未输入志时更新
					// Each update is scoped by the filter, 仓库编号, 物料编号 and 批次编号 (aliased as 批号).
					// All updates are joined into one batch.
					strTemp=strTemp+String.Format( "update  仓储库存_开工数量 set  结束数量={0} where  {1}  and  仓库编号='{2}' and 物料编号='{3}' and 批次编号='{4}' ",theDTable.Rows[i]["盘点数量"].ToString(),ViewState["strWhere"].ToString(),theDTable.Rows[i]["仓库编号"].ToString(),theDTable.Rows[i]["物料编号"].ToString(),theDTable.Rows[i]["批号"].ToString());
				}
			}
			if(strTemp == "")
			{
				ShowDataGrid(theDTable);
				return;
			}
			DBZenberia dbhRequire=new DBZenberia();
			// An empty string means success; any other text is the error shown to the user.
			string strExeRequire=dbhRequire.ExecuteModifyCommand(strTemp);
			if (strExeRequire != "")
			{
				JSUtil.Alert(this,"修改仓储库存_开工数量表出错，出错原因为："+strExeRequire);
				return;
			}
			ShowDataGrid(theDTable);
			
	
		}
		/// <summary>
		/// 转换成表数据
		/// </summary>
		private void DataGridPro_ToTable()
		{
			// Box i on the form is named "Name"+i and belongs to table row i. Unparsable text is
			// skipped. A missing field gives null, which Convert.ToSingle turns into 0, later
			// treated as not entered.
			theDTable=(DataTable)ViewState["theDTable"];

			for(int i=0;i<theDTable.Rows.Count;i++)
			{//截取字段

				try
				{
					if(Request.Form["Name"+i.ToString()] != "" )
					{
						theDTable.Rows[i]["盘点数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()]);
					}
				}
				catch
				{
				}

			}
		}

		/// <summary>
		/// 过滤只读字段
		/// </summary>
		private void DataGridPro_Text()
		{
			// Binds before the loop so the grid Items exist. Item i matches row i because PageSize
			// keeps every row on one page.
			theDTable=(DataTable)ViewState["theDTable"];

			ShowDataGrid(theDTable);
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				//[5]=盘点数量
				theDTable.Rows[i]["盘点数量"]=Convert.IsDBNull(theDTable.Rows[i]["盘点数量"]) || Convert.ToDouble(theDTable.Rows[i]["盘点数量"])==0?System.DBNull.Value:theDTable.Rows[i]["盘点数量"];
				// Cells[5] is 盘点数量, the sixth column. Null or zero counts show as an empty box.
				DataGridPro1.theDataGrid.Items[i].Cells[5].Text ="<INPUT name=\""+"Name"+i.ToString() +"\""+ " "+"   style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\""+theDTable.Rows[i]["盘点数量"].ToString() +"\" onblur=\"Common_onblur()\" type=\"text\">"; 
			}
		}
		/// <summary>
		/// 初始化数据集，通过datagridpro表示 ，修改成员变量
		/// </summary>
		/// <param name="strWhere"></param>
		private void DataGridPro_Init(string strWhere)
		{
			//summon the database		
			string strSQL="select 序号=0, 仓库编号,物料编号,批次编号 as   批号 ,起始数量,结束数量  as  盘点数量 ,结束数量 from  仓储库存_开工数量 ";
			// An empty filter loads the whole table.
			if(strWhere.Trim() != "" )
			{
				strSQL=strSQL+"  where  "+strWhere; 
			}
			DBZenberia dbhx=new DBZenberia();
			dbhx.ExecuteSelectCommand(strSQL,"仓储库存_开工数量");
			theDTable=dbhx.theDataSet.Tables["仓储库存_开工数量"];
			ShowDataGrid(theDTable);
			// Caching the table in ViewState lets Edit and Cancel rebuild the grid without another
			// query.
			ViewState["theDTable"]=theDTable;
		}
		/// <summary>
		/// 显示记录集
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{   //重新排序
			// Writes 1..n into column 0 (序号) of the table passed in, changing it before binding.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		} 
		protected System.Data.DataTable theDTable;


		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.checkrecoil_main_Init);
			this.PreRender += new System.EventHandler(this.checkrecoil_main_PreRender);

		}
		protected string[] strShowFileds;

		private void checkrecoil_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			// A large page size keeps all rows on one page, so grid item indices match table row
			// indices up to 10000 rows.
			DataGridPro1.PageSize=10000;

			//[序号],[仓库编号],[物料编号],[批号],[起始数量],[盘点数量] 
			strShowFileds=new string[6];
			// Each name is both the header and the DataField, and must match a column alias in the
			// query.
			strShowFileds[0]="序号";
			strShowFileds[1]="仓库编号";
			strShowFileds[2]="物料编号";
			strShowFileds[3]="批号";
			strShowFileds[4]="起始数量";
			strShowFileds[5]="盘点数量";

			for(int i =0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bcf=new BoundColumn();
				bcf.HeaderText=strShowFileds[i];
				bcf.DataField=strShowFileds[i];
				//如果是「必须填写的栏目」设置标题按钮的样式为红色
				if( (i==0) || (i==1))
				{
					bcf.HeaderStyle.CssClass="MustFillItem" ;
				}
				DataGridPro1.theDataGrid.Columns.Add(bcf);
			}
		}

		private void checkrecoil_main_PreRender(object sender, System.EventArgs e)
		{
			// Posting strWhere back lets each postback reload the same filtered rows.
			RegisterHiddenField("strWhere",Request["strWhere"]);
		}
	}
}
