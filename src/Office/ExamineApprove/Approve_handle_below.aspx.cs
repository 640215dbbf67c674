/*
 * Shows the other approval records of one application. On the first request Page_Load keeps the
 * sqxh and spxh query values in view state. ShowAll then lists the records for that application,
 * leaving out record spxh and any with flag '0', oldest first. The four columns are built in the
 * Init handler, and ShowDataGrid binds and styles the rows.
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
	/// Approve_handle_below 的摘要说明。
	/// </summary>
	public class Approve_handle_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Label lbeInfo;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				//记录传递参数
                this.ViewState["sqxh"] = Request["sqxh"];
                // ShowAll reads both numbers from view state, not from the request.
                this.ViewState["spxh"] = Request["spxh"];
				
				this.ShowAll();
			}
		}

        protected DBZenberia ff_database = new DBZenberia();
        /// <summary>
        /// 更新数据列表
        /// </summary>
        private void ShowDataGrid(DataTable DT)//绑定数据
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
            // Items are addressed by row index; an index without an item throws and only that
            // row's styling is skipped.
            for (int i = 0; i < DT.Rows.Count; i++)//设置每一行的高度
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
            strSql += "  SELECT   协同办公_审批建立.审批人,协同办公_审批建立.审批时间,协同办公_审批建立.审批意见,";
            // The flag is aliased to 审批结果 so it binds to the fourth header's DataField.
            strSql += "        协同办公_审批建立.审批标志 as 审批结果";
            strSql += "  FROM    协同办公_审批建立";
            // int.Parse throws if either value is missing or not numeric. With sqxh=12 and spxh=5,
            // this lists the records of application 12 other than record 5 whose flag is not '0'.
            strSql+=string.Format(" WHERE 申请序号={0} AND 审批序号<>{1} AND 审批标志<>'0'",int.Parse(this.ViewState["sqxh"].ToString()),int.Parse(this.ViewState["spxh"].ToString()));
            strSql += "  ORDER BY    审批时间";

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
			this.Init += new System.EventHandler(this.Approve_handle_below_Init);

		}
		#endregion
		/// <summary>
		/// Attached in InitializeComponent before base.OnInit raises Init, so the columns exist
		/// before Page_Load binds.
		/// </summary>
		private void Approve_handle_below_Init(object sender, System.EventArgs e)
		{
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.Top = 25;
            this.DataGridPro1.szColumnsWidth = "100,250,200,100";
            this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			string[] szArrHeader={"审批人","审批时间","审批意见","审批结果"};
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
