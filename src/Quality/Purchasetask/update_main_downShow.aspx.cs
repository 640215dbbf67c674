/*
 * Shows the same inspection detail rows as the edit page in read-only form, picked by the
 * '①'-separated key in the query string. The Init handler builds six bound columns and aliases the
 * select list. Page_Load loads DTable from the database once and afterwards only from ViewState,
 * and every render replaces column 5 with a button. When HiddenCommon carries a column-5 cell
 * name, update_sontable.aspx is opened for that row; nothing is written back to the database.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using System.Data.SqlClient;
namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// update_main_downShow 的摘要说明.
	/// </summary>
	public class update_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFields;
		protected System.Data.DataTable DTable;

		/// <summary>
		/// Renumbers both 分类行号 and 分类行号（明细） from 1, so the detail column shows the display position
		/// rather than the stored 行号, then binds the grid.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//添加计算行号列
			if(DT.Rows.Count>0)
			{
				for(int j=1;j<=DT.Rows.Count;j++)
				{
					DT.Rows[j-1]["分类行号"]=j;
					DT.Rows[j-1]["分类行号（明细）"]=j;
				}
			}
			DataGridPro1.DataSource =DT; 
			DataGridPro1.DataBind();
		}		



		private void Page_Init()
		{
			// top 0 yields only the column schema; no blank row is added, so the grid is empty and
			// Page_Load returns early.
			string strSQL="select top 0 "+strShowFields[0];
			for (int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strShowFields[i];
			}	
			strSQL=strSQL+" from 质量检验_检验子表";
			DBZenberia MyDB=new DBZenberia(); 
			MyDB.ExecuteSelectCommand(strSQL,"质量检验_检验子表");
			DTable=MyDB.theDataSet.Tables["质量检验_检验子表"];
			ShowDataGrid(DTable);
			ViewState["DTable"]=DTable;
		}
		private void DataGridPro_Init(string strID)	
		{
			// Expects three '①'-separated parts: 检验单号, 主表行号 and 厂商类别.
			string[] strData=strID.Split('①');
			string strSQL="select  "+strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strShowFields[i];
			}	 
			strSQL=strSQL+",检验单号,主表行号,厂商类别  from 质量检验_检验子表";   
			strSQL=strSQL+String.Format(" where 检验单号='{0}' and 主表行号='{1}' and 厂商类别='{2}'",strData[0].Replace("'","''"),strData[1].Replace("'","''"),strData[2].Replace("'","''")); 
			DBZenberia MyDB=new DBZenberia();
			MyDB.ExecuteSelectCommand(strSQL,"质量检验_检验子表");
			DTable=MyDB.theDataSet.Tables["质量检验_检验子表"];       
			//添加计算行号列
			ShowDataGrid(DTable);				
			// Saved so postbacks rebuild the grid without querying again.
			ViewState["DTable"]=DTable;
		}


		/// <summary>
		/// Always reloads DTable from ViewState, so on first load it must follow DataGridPro_Init
		/// or Page_Init.
		/// </summary>
		private void DataGridPro_Text()
		{
			DTable=(DataTable)ViewState["DTable"];
			ShowDataGrid(DTable);
			string strValue="";
			for (int i=0; i< DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Only column 5 is replaced; the quantities and the reason stay as bound text.
				strValue="Name"+i.ToString()+"Row5";
				DataGridPro1.theDataGrid.Items[i].Cells[5].Text =String.Format("<INPUT name=\"{0}\" style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \"  value=\". . . . . .\"  type=\"button\" OnClick=\"return  DataGridPro_OnClick('{1}')\">",strValue,strValue);
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			} 
			if (this.Page.IsPostBack==false)
			{ 
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
					DataGridPro_Text();
				}
				else
				{
					Page_Init();    
				}
			} 
			else
			{
				// Postbacks render from the ViewState copy; nothing is read from the form.
				DataGridPro_Text();
			} 
			//判断网格情况
			if (DataGridPro1.theDataGrid.Items.Count <1)
			{
				return;
			}
			for (int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center"); 
				DataGridPro1.theDataGrid.Items[i].Cells[4].Style.Add("TEXT-ALIGN","center"); 
				// Text containing '.' is rounded to two places when it parses, e.g. 2.567 becomes
				// 2.57; parse failures keep the text.
				if(DataGridPro1.theDataGrid.Items[i].Cells[2].Text !="")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Style.Add("TEXT-ALIGN","right");
					string strValue=DataGridPro1.theDataGrid.Items[i].Cells[2].Text;
					try
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text=strValue.IndexOf(".")==-1? strValue:Math.Round(Double.Parse(strValue),2).ToString();
					}
					catch{}
				}
				if(DataGridPro1.theDataGrid.Items[i].Cells[3].Text !="")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","right");
					string strValue=DataGridPro1.theDataGrid.Items[i].Cells[3].Text;
					try
					{
						DataGridPro1.theDataGrid.Items[i].Cells[3].Text=strValue.IndexOf(".")==-1? strValue:Math.Round(Double.Parse(strValue),2).ToString();
					}
					catch{}
				}
			} 					
			// The posted cell name picks the row whose 分类行号, now its 1-based position, is passed
			// through Session["ThinRowNumber"] to the dialog.
			if (Request["HiddenCommon"]!=null)
			{
				for (int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
				{ 
                      if(Request["HiddenCommon"].ToString()=="Name"+i.ToString()+"Row5"  )
					{
 
						Session["ThinRowNumber"]=DTable.Rows[i]["分类行号"].ToString();
						JSUtil.OpenDialog(this,"update_sontable.aspx",560,500, "update_main_downShow");
					}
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
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.update_main_downShow_Init);
			this.PreRender += new System.EventHandler(this.update_main_downShow_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the grid columns on every request before Load; entries 4 and 5 are aliased
		/// afterwards so the queries return columns under the bound names.
		/// </summary>
		private void update_main_downShow_Init(object sender, System.EventArgs e)
		{ 
			DataGridPro1.bAllowSelection=false;//允许选定列
			DataGridPro1.szColumnsWidth="60,280,80,80,35,98";
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			strShowFields=new string[6];
			strShowFields[0]="分类行号";
			strShowFields[1]="检验内容";
			strShowFields[2]="合格数量"; 
			strShowFields[3]="不合格数量"; 
			strShowFields[4]="原因"; 
			strShowFields[5]="分类行号（明细）"; 
			//添加数据格
			for (int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{  
				BoundColumn MyColumn = new BoundColumn();	//创建数据列
				MyColumn.HeaderText =strShowFields[i];	//设置该列的名称
				MyColumn.DataField=strShowFields[i];	//设置显示字段名称
				if(i==0)
				{
					MyColumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(MyColumn);  //添加该数据列  
			}    
			strShowFields[4]="原因码 as 原因"; 
			strShowFields[5]="行号 as '分类行号（明细）'";
		}
 

 

		/// <summary>
		/// Writes the posted HiddenCommon value back as a hidden field for the client.
		/// </summary>
		private void update_main_downShow_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]); 
		}
	}
}
