/*
 * Shows the sample-size rows of one 检验水平编号 and 主表行号 pair read-only. Init sets up the same six
 * bound columns and aliased field list as the edit page. The first load either selects the pair
 * named by the strNumber query value or, without it, an empty schema so only headers show.
 * ShowDataGrid binds, then styles and rounds the cell text; postbacks load nothing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class teststandard_main_downShow : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFields;
        protected DataTable DTable;

		/// <summary>
		/// After binding, the first column is centered on a blue background and the others
		/// right-aligned; text with a decimal point is rounded to two places, so "2.5000" becomes
		/// "2.5", and text that fails to parse is left as it is.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
            string s;
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                {
                    if (j == 0)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");
                        DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightSkyBlue;
                    }
                    else
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "right");
                    }
                }
                for (int j = 1; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                {
                    s = DataGridPro1.theDataGrid.Items[i].Cells[j].Text;
                    try
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = s.IndexOf(".") == -1 ? s : Math.Round(double.Parse(s), 2).ToString();
                    }
                    catch { }
                }
            }
		}

		private void Page_Init()
		{
			// Top 0 yields the columns and no rows, enough to draw the headers.
			string sqlStr="select top 0 " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlStr=sqlStr+","+strShowFields[i];
			}
            sqlStr += ",检验水平编号,主表行号 from 质量检验_抽样子表";


			DBZenberia dbZenberiaCommon=new DBZenberia();
			dbZenberiaCommon.ExecuteSelectCommand(sqlStr,"质量检验_抽样子表");
			ShowDataGrid(dbZenberiaCommon.theDataSet.Tables["质量检验_抽样子表"]);
		}

		private void DataGridPro_Init(string strID)
		{
            // strID must contain '①' between the code and the main-table row; otherwise
            // strIDNumber[1] throws.
            string[] strIDNumber = strID.Split('①'); //拆分成为需要的检验水平编号和主表行号

			string sqlStr="select  " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlStr=sqlStr+","+strShowFields[i];
			}
			sqlStr=sqlStr + ",检验水平编号,主表行号 from 质量检验_抽样子表"; 
            // Doubling single quotes keeps each value inside its quoted literal.
            sqlStr += string.Format(" where 检验水平编号='{0}' and 主表行号='{1}'", strIDNumber[0].Replace("'", "''"), strIDNumber[1].Replace("'", "''"));

			DBZenberia dbZenberiaCommon=new DBZenberia();
			dbZenberiaCommon.ExecuteSelectCommand(sqlStr,"质量检验_抽样子表");
            DTable = dbZenberiaCommon.theDataSet.Tables["质量检验_抽样子表"];

            ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
		}
        
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Only the first request loads data; nothing is reloaded on postbacks.
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					Page_Init();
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
            this.Init += new System.EventHandler(this.teststandard_main_downShow_Init);

		}
		#endregion

        /// <summary>
        /// Columns bind to the display names first; entries 1 to 3 are then rewritten as "column as
        /// alias" so the selects return 起始数量, 截止数量 and 抽检数量 under those names.
        /// </summary>
        private void teststandard_main_downShow_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth = "30,80,80,80,70,70";
            strShowFields = new string[] { "行号", "起始收料数量", "截止收料数量", "抽检样本数量", "合格数量", "不合格数量" };
            for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = strShowFields[i];
                bc.DataField = strShowFields[i];
                bc.HeaderStyle.CssClass = "MustFillItem";
                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
            strShowFields[1] = "起始数量 as 起始收料数量";
            strShowFields[2] = "截止数量 as 截止收料数量";
            strShowFields[3] = "抽检数量 as 抽检样本数量";
        }


	}
}
