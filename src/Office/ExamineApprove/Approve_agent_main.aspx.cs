/*
 * Lists the delegates the current session user has named for each category and removes one on
 * request. Page_Load dispatches on the action query value: ShowAll rebinds the grid, and Delete
 * removes the selected row and reloads this frame and the toolbar frame. With no action, the first
 * request binds the grid. Selecting a row submits the toolbar frame's form with EnableDelete or
 * DisableDelete, so the Delete button follows the selection. DeleteData turns the selected
 * category name back into a number with GetClassNO before deleting.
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
	/// Approve_agent_main 的摘要说明。
	/// </summary>
	public class Approve_agent_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

            if (Request["action"] != null)
            {
                // Any other action value does nothing beyond the form reset below.
                switch (Request["action"])
                {
                    case ("ShowAll"):
                        ShowAll();
                        break;
                    case ("Delete"):
                        DeleteData();
                        // The grid is not rebound in this response; the startup script reloads
                        // both frames instead.
                        JSUtil.ExecuteStartup(this, "parent.frames['frame_main'].location='Approve_agent_main.aspx'; \n parent.frames['frame_top'].location='Approve_agent_top.aspx'; \n ");
                        break;
                }
                // Pointing the form at the page without a query string keeps the next postback
                // from repeating ShowAll or Delete.
                JSUtil.ExecuteBlock(this, "document.forms[0].action='Approve_agent_main.aspx'");
            }
			else if(!this.Page.IsPostBack)
			{
				this.ShowAll();
			}
		}

        private int GetClassNO(string sClassName)
        {
            string sSql = string.Format("SELECT 类别编号 FROM 协同办公_事务类别 WHERE 协同办公_事务类别.类别名称='{0}'", sClassName.Replace("'", "''"));
            ff_database.ExecuteSelectCommand(sSql, "someone");
            // This throws when no category has the name; with duplicate names the first row
            // returned is used.
            return (int)(ff_database.theDataSet.Tables["someone"].Rows[0][0]);
        }
        protected DBZenberia ff_database = new DBZenberia();

        //删除数据
        private void DeleteData()
        {
            // Cell 0 is the category name column; multi-selection is off, so at most one row is
            // selected.
            string sClassName = this.DataGridPro1.theDataGrid.Items[this.DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
            DeleteDataSingle(GetClassNO(sClassName));
        }

        private void DeleteDataSingle(int nNO)
        {
            // Only rows owned by the session user are deleted, so another user's delegation for
            // the same category stays.
            string sSql = string.Format("DELETE  FROM 协同办公_审批代理人 WHERE 申请类别={0} AND 员工编号='{1}'",nNO,Session["uid"].ToString().Replace("'", "''"));
            ff_database.ExecuteDeleteCommand(sSql);
        }

		/// <summary>
		/// 绑定数据
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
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
            // 员工编号 is selected but no grid column is bound to it; the first two aliases must equal
            // the header names used as DataField.
            strSql += "  SELECT   协同办公_事务类别.类别名称 AS 申请类别,协同办公_审批代理人.代理人编号 AS  我的委托审批代理人,员工编号";
            strSql += "  FROM    协同办公_审批代理人,协同办公_事务类别";
            strSql += string.Format("  WHERE    协同办公_审批代理人.申请类别=协同办公_事务类别.类别编号 AND 协同办公_审批代理人.员工编号='{0}'",Session["uid"].ToString().Replace("'", "''"));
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
			this.Init += new System.EventHandler(this.Approve_agent_main_Init);

		}
		#endregion
		/// <summary>
		/// Runs on the Init event after InitializeComponent attached it, so the columns and the
		/// selection handler are set before Page_Load binds.
		/// </summary>
		private void Approve_agent_main_Init(object sender, System.EventArgs e)
		{
            this.DataGridPro1.bAllowMultiSelection = false;
            this.DataGridPro1.szColumnsWidth = "200,550";
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			string[] szArrHeader={"申请类别","我的委托审批代理人"};
			for(int i=0;i<=szArrHeader.GetUpperBound(0);i++)
			{
                BoundColumn column = new BoundColumn();
				column.HeaderText = szArrHeader[i];
				column.DataField = szArrHeader[i];
				column.HeaderStyle.CssClass = "CommonCenter";
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}

    	/// <summary>
    	/// For example, clicking a row gives SelectedItemCount 1 and posts action=EnableDelete to
    	/// the top frame; clearing the selection gives 0 and DisableDelete.
    	/// </summary>
    	private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
            string sEnableOrDisable;
			if (this.DataGridPro1.SelectedItemCount == 0)
			{
				sEnableOrDisable = "DisableDelete";//禁用
			}
			else
			{
				sEnableOrDisable = "EnableDelete";//启用
			}
			string sActionString = String.Format("Approve_agent_top.aspx?action={0}" ,sEnableOrDisable); 
			JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]", sActionString); 
		}
	}
}
