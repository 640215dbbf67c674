/*
 * Shows, read-only, the categories for which other users have named the current session user as
 * their delegate. On the first request ShowAll joins the delegate table to the category table,
 * filters on the session user as delegate, and binds the result through ShowDataGrid. The grid's
 * columns are built in the Init handler, before any binding happens.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Approve_agent_below 的摘要说明。
	/// </summary>
	public class Approve_agent_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				this.ShowAll();
			}
		}
        protected DBZenberia ff_database = new DBZenberia();
		/// <summary>
		/// called to bind data with the datagridpro
		/// </summary>
		private void ShowDataGrid(DataTable DT)//绑定数据
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
			// Grid items are addressed by row index, so an index with no matching item throws and
			// the catch skips only that row's styling.
			for(int i=0;i<DT.Rows.Count;i++)//设置每一行的高度
			{
				try
				{
					this.DataGridPro1.theDataGrid.Items[i].Height=System.Web.UI.WebControls.Unit.Parse("22");
					this.DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN","center");
				}
				catch(Exception ex)
				{
					ex.ToString();
				}
			}
		}

        private void ShowAll()
        {
            string strSql = "";
            // These aliases must equal the DataField names set in the Init handler, or binding
            // cannot find the columns.
            strSql += "  SELECT   协同办公_事务类别.类别名称 AS 申请类别,协同办公_审批代理人.员工编号 AS  目前下列人员委托我作为审批代理人";
            strSql += "  FROM    协同办公_审批代理人,协同办公_事务类别";
            // The session user is matched as the delegate (代理人编号), the reverse of the main list,
            // which filters on 员工编号.
            strSql +=string.Format("  WHERE 协同办公_审批代理人.申请类别=协同办公_事务类别.类别编号 AND  协同办公_审批代理人.代理人编号='{0}'",Session["uid"].ToString().Replace("'", "''"));
            strSql += " ORDER BY    申请类别";

            ff_database.ExecuteSelectCommand(strSql, "result");
            ShowDataGrid(ff_database.theDataSet.Tables["result"]);
        }
		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.Approve_agent_below_Init);

		}
		#endregion
		/// <summary>
		/// Runs on the Init event, which OnInit raises after InitializeComponent attached this
		/// handler, so the columns exist before Page_Load binds.
		/// </summary>
		private void Approve_agent_below_Init(object sender, System.EventArgs e)
		{
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.szColumnsWidth = "200,550";
            this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			string[] szArrHeader={"申请类别","目前下列人员委托我作为审批代理人"};
			// GetUpperBound(0) is the last index, so the <= loop adds both headers.
			for(int i=0;i<=szArrHeader.GetUpperBound(0);i++)
			{
                BoundColumn column = new BoundColumn();
				column.HeaderText = szArrHeader[i];
				column.DataField = szArrHeader[i];
				column.HeaderStyle.CssClass = "CommonCenter";
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}

	}
}
