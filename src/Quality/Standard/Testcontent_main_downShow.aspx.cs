/*
 * Shows the saved inspection-content lines of one content number read-only and opens the
 * child-line dialog for a chosen row. The first request does one of two things. It loads the rows
 * for query string strNumber into ViewState["DTable"] and turns column 2 into buttons, or it shows
 * an empty grid with only the columns. A later request whose HiddenCommon names a row's button
 * puts that row's keys in Session["Row"] and opens testcontent_sontable.aspx.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class testcontent_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		protected string[] strShowFields;
		protected System.Data.DataTable DTable;  //保存修改前的主记录

		// 显示到页面
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			// Styling is applied after DataBind, because binding recreates the cells.
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{								
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN", "center");
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].BackColor = System.Drawing.Color.LightSkyBlue;
			}
		}

		/// <summary>
		/// Needs ViewState["DTable"], which DataGridPro_Init sets in the same request, and returns
		/// if there are no rows. Each button is named Name{i}Row2 and passes that name to
		/// DataGridPro_OnClick. Page_Load compares the same string with HiddenCommon.
		/// </summary>
		private void bindbutton()
		{
			DTable = (System.Data.DataTable) this.ViewState["DTable"];
			if(DTable.Rows.Count<1)
			{
				return;
			}
			string strName = "";
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for(int j=0; j<DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					strName = "Name"+i.ToString()+"Row"+j.ToString();
					if(j==2)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = String.Format("<INPUT name=\"{0}\" style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \"  value=\". . . . . .\"  type=\"button\" OnClick=\"return  DataGridPro_OnClick('{1}')\">",strName,strName);
					}
				}
			}
		}

		private void Page_Init()
		{
			// "top 0" yields the columns with no rows, and nothing goes to ViewState, so there is
			// no row for a later HiddenCommon to match.
			string strSQL = "SELECT top 0 质量检验_内容主表.检验内容编号,质量检验_内容主表.分类行号,质量检验_内容主表.说明 as 检验内容,质量检验_内容主表.行号 as '分类行号（明细）' FROM 质量检验_内容主表";
			// 添加select top 0 语句
			DBZenberia thispage= new DBZenberia();
			thispage.ExecuteSelectCommand(strSQL,"质量检验_内容主表");
			ShowDataGrid(thispage.theDataSet.Tables["质量检验_内容主表"]);
		}
		private void DataGridPro_Init(string strID)
		{
			// Single quotes in strID are doubled so the key stays inside the SQL string literal.
			string strSQL = String.Format("SELECT  质量检验_内容主表.检验内容编号,质量检验_内容主表.分类行号,质量检验_内容主表.说明 as 检验内容,质量检验_内容主表.行号 as '分类行号（明细）'  FROM 质量检验_内容主表 where   质量检验_内容主表.检验内容编号='{0}' ",strID.Replace("'", "''"));
			DBZenberia thispage = new DBZenberia();
			thispage.ExecuteSelectCommand(strSQL,"质量检验_内容主表");
			DTable =thispage.theDataSet.Tables["质量检验_内容主表"];
			ShowDataGrid(DTable);
			this.ViewState["DTable"] = DTable;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx"); 
				Response.End();
				return;
			}
			
			if(! Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
					this.bindbutton();					
				}
				else
				{
					Page_Init();
				}
			}
			
			if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length > 4)
			{

				for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
				{
					// Matches the posted button name against each row index. For example,
					// "Name2Row2" selects the third row.
					if(Request["HiddenCommon"] == "Name"+i.ToString()+"Row2")
					{
						DTable = (System.Data.DataTable) this.ViewState["DTable"];
						string[] strKey = new String[2];
						strKey[0] = DTable.Rows[i]["检验内容编号"].ToString();
						// strKey[1] is the row's 分类行号（明细）, the value that child lines carry as
						// 主表行号.
						strKey[1] = DTable.Rows[i]["分类行号（明细）"].ToString();
						Session["Row"] = strKey;
						JSUtil.OpenDialog(this, "testcontent_sontable.aspx", 560, 500, "testcontent_main_downShow");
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.testcontent_main_downShow_Init);
			this.PreRender += new System.EventHandler(this.testcontent_main_downShow_PreRender);
		}
		#endregion

		/// <summary>
		/// Same column layout as the edit page: three bound columns, widths 52, 280 and 98, and the
		/// first two headers marked MustFillItem.
		/// </summary>
		private void testcontent_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.szColumnsWidth="52,280,98";
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			strShowFields = new string[3];
			strShowFields[0] = "分类行号";
			strShowFields[1] = "检验内容";
			strShowFields[2] = "分类行号（明细）";

			for(int i=0; i<=strShowFields.GetUpperBound(0); i++)
			{
				BoundColumn b = new BoundColumn();
				b.HeaderText = strShowFields[i];
				b.DataField = strShowFields[i];
				if(i ==0 || i ==1)
				{
					b.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(b);
			}
			strShowFields[1] = "说明 as 检验内容";
			strShowFields[2] = "行号 as '分类行号（明细）'";
		}
		
		private void testcontent_main_downShow_PreRender(object sender, System.EventArgs e)
		{
			// Echoes the posted HiddenCommon so the field exists on the rendered page.
			RegisterHiddenField("HiddenCommon", this.Request["HiddenCommon"]);
		}




	}
}
