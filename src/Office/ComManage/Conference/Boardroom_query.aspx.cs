/*
 * Lists one meeting room's bookings or registrations in a time range, as chosen in
 * Session["boardroomQuery"]. Item 0 picks the kind (预定情况 means bookings), items 1 and 2 bound the
 * times, and item 3 is the room number. Init builds the grid columns from that choice, the first
 * Page_Load disables the top frame's buttons and binds the query, and ItemDataBound turns Y/N
 * status into text.
 */
namespace brametra.Office.ComManage.Conference
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// Summary description for Boardroom_query.
	/// </summary>
	public class Boardroom_query : System.Web.UI.Page
	{
	protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected DBZenberia f_database = new DBZenberia();
		#region FormBegin
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{

			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{					
				string str_Commands = "DisableDelete,DisableEdit,DisableQuery";
				// Posts the top frame's first form to
				// Boardroom_top.aspx?action=DisableDelete,DisableEdit,DisableQuery, retried on the
				// client until that frame has loaded.
				JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]",string.Format("Boardroom_top.aspx?action={0}",str_Commands));
				ShowAll();
			}
		}

		private static string SqlEscape(string s)
		{
			// Doubles single quotes so a value such as it's stays inside its SQL literal; null
			// passes through and formats as empty.
			return s == null ? s : s.Replace("'", "''");
		}

		private void ShowAll()
		{
			string strSQL="";
			// The aliases in each SELECT must equal the strs names set during Init, since each
			// BoundColumn binds by DataField. 状态 must stay sixth for ItemDataBound.
			if(boardroom[0]=="预定情况")
			{
				strSQL=string.Format("SELECT 起始时间,结束时间 AS 截止时间,申请人 AS 预定人,申请部门 AS 部门 ,申请时间,审批否 AS 状态 FROM 协同办公_事务申请,协同办公_会议室预定 WHERE 协同办公_事务申请.申请序号=协同办公_会议室预定.申请序号 AND 协同办公_会议室预定.起始时间>='{0}'AND 协同办公_会议室预定.结束时间<='{1}' AND 会议室编号='{2}'", SqlEscape(boardroom[1]),SqlEscape(boardroom[2]), SqlEscape(boardroom[3]));
			}
			else
			{
				strSQL=string.Format("SELECT 起始时间,结束时间 AS 截止时间,经办人, 部门 ,登记时间,登记否 AS 状态 FROM 协同办公_事务登记,协同办公_会议室登记 WHERE 协同办公_事务登记.登记序号=协同办公_会议室登记.登记序号 AND 协同办公_会议室登记.起始时间>='{0}'AND 协同办公_会议室登记.结束时间<='{1}' AND 会议室编号='{2}'", SqlEscape(boardroom[1]),SqlEscape(boardroom[2]), SqlEscape(boardroom[3]));
			}
            f_database.ExecuteSelectCommand(strSQL,"result");
			ShowDataGrid(f_database.theDataSet.Tables["result"]);
		}
		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height =Unit.Parse("22");  
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN", "center");
			}
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Cell 5 is the 状态 column. Y reads 已批准 for bookings or 审批后登记 for registrations, N
			// reads 审批中 or 手工登记, and other values are left as they are.
			if(((TableRow)e.Item).Cells[5].Text == "Y")
			{
				if(boardroom[0]=="预定情况")
				{
					((TableRow)e.Item).Cells[5].Text = "已批准";
				}
				else
				{
					((TableRow)e.Item).Cells[5].Text = "审批后登记";
				}
			}
			else if(((TableRow)e.Item).Cells[5].Text == "N")
			{
				if(boardroom[0]=="预定情况")
				{
					((TableRow)e.Item).Cells[5].Text = "审批中";
				}
				else
				{
					((TableRow)e.Item).Cells[5].Text = "手工登记";
				}
			}
		}	

		#region Win Form Designer generated code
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
			this.Init += new System.EventHandler(this.Boardroom_query_Init);
		}
		#endregion
		private void Engage_Init()
		{
			strs[0]="起始时间";
			strs[1]="截止时间";
			strs[2]="预定人";
			strs[3]="部门";
			strs[4]="申请时间";
			strs[5]="状态";
		}	
		private void Register_Init()
		{
			strs[0]="起始时间";
			strs[1]="截止时间";
			strs[2]="经办人";
			strs[3]="部门";
			strs[4]="登记时间";
			strs[5]="状态";
		}
		private void Boardroom_query_Init(object sender, System.EventArgs e)
		{
			// With no stored query, no columns are added and boardroom keeps four nulls, so
			// ShowAll takes the registration branch with empty values.
			if(Session["boardroomQuery"]==null)
			{
				return;
			}
			this.boardroom=(string[])Session["boardroomQuery"];
			if(this.boardroom[0]=="预定情况")
			{
				Engage_Init();
			}
			else
			{
				Register_Init();
			}
			// 在此处放置用户代码以初始化页面
			DataGridPro1.szColumnsWidth = "150,150,100,100,150,100";
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// Builds the six columns on every request, before Page_Load binds; header and data
			// field share the same name.
			for(int i=0;i<strs.GetUpperBound(0)+1;i++)
			{
				BoundColumn f_column = new BoundColumn();
				f_column.HeaderText = strs[i];
				f_column.DataField = strs[i];
				f_column.HeaderStyle.CssClass = "CommonCenter";
				DataGridPro1.theDataGrid.Columns.Add(f_column);         
			}
		}
	protected string[] boardroom = new string [4];
	protected string[] strs = new string[6]; 
	}
}
