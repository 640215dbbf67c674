/*
 * Lists active accounts from 基础信息_用户口令 in the lower frame of the mail-recipient picker and
 * collects the checked user names. Each checkbox posts back at once, and Check_Clicked stores that
 * row's 用户名 in ViewState under "CheckedRow{index}" and asks the top frame to enable its confirm
 * button. The top frame drives this page through Session["Event"] and through action=Confirm, on
 * which Do_Confirm joins the stored names into Session["Email_UserID"] and closes the dialog. Grid
 * columns are rebuilt by the Init handler on every request.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
namespace brametra.Office.Communion
{
	/// <summary>
	/// email_topinfo_choose_main 的摘要说明。
	/// </summary>
	public class email_user_choose_main : System.Web.UI.Page
	{
		//数据库连接对象
	

	protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
	protected brametra.CustomControl.DataGridPro DataGridPro1;
	/// <summary>
	/// Order matters: a first load fills the grid and clears old picks, a postback re-attaches
	/// checkbox handlers before change events fire, a pending Session["Event"] reloads the grid,
	/// and Confirm runs last.
	/// </summary>
	private void Page_Load(object sender, System.EventArgs e)
	{
		// 如果会话过期, 登录界面
		if(Session["uid"] ==null || Session["uid"].ToString()== "")
		{
			Response.Redirect( Request.ApplicationPath +"/PleaseLogin.aspx");
			Response.End();
			return;
		}
		
		if(!Page.IsPostBack)
		{ 
			
			//显示所有专题
			ShowAll();
			//清除选择邮件对象的session
			Session["Email_UserID"]=null;
			//viewstate清0
			Viewstate_Clear();

		}
		else
		{
			//判断是不是checkbox被按了
			AttatchCheckBoxEvent();
		}

		// Each event is cleared once handled. Viewstate_Clear runs before the rebind, while Items
		// still lists the rows whose keys it clears, because row indexes change with the new
		// result.
		if(Session["Event"]!=null)
		{
			switch(Session["Event"].ToString())
			{
					//刷新所有专题的session
				case "ShowAll":
					//viewstate清0
					Viewstate_Clear();
					ShowAll();
					Session["Event"] = null;
					break;
					//搜索符合条件的专题
				case "Search":
					//viewstate清0
					Viewstate_Clear();
					ShowSearchResult();
					Session["Event"] = null;
					break;
			}
		}

		//被提交了
		if(Request["action"] != null && Request["action"].ToString()=="Confirm") //btnConfirm
		{
			Do_Confirm();
			// Resets the form action to the bare page so the next postback does not carry
			// action=Confirm again.
			JSUtil.ExecuteBlock(this,"email_user_choose_main.action=\"email_user_choose_main.aspx\"");
		}
	}

		/// <summary>
		/// 显示查找结果  OK
		/// </summary>
		private void ShowSearchResult()
		{
			// Finds @arg anywhere in 用户帐号 or 备注 among rows with 开关 = 1; Session["EventArg"] must
			// be set.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText ="select 用户帐号 AS 用户名,备注 from 基础信息_用户口令  where ((开关 =1 ) and (用户帐号 like '%' + @arg + '%' or 备注 like '%' + @arg + '%' ))";
			cmd.Parameters.Add(new SqlParameter("@arg",Session["EventArg"].ToString()));
			sqlConnection1.Open();
			SqlDataReader dataReader =cmd.ExecuteReader();

			// Binding reads the whole reader, so it must finish before the reader and the shared
			// connection are closed.
			this.ShowDataGrid(dataReader);

			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 显示所有专题
		/// </summary>
		private void ShowAll()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// The alias 用户名 matches the DataField of the bound column added in the Init handler.
			cmd.CommandText ="select 用户帐号 AS 用户名,备注  from 基础信息_用户口令  where (开关 =1) ";
			sqlConnection1.Open();
			SqlDataReader dataReader =cmd.ExecuteReader();

			this.ShowDataGrid(dataReader);

			dataReader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
				String strzt;

				int iFirstSelectedIndex = this.DataGridPro1.GetFirstSelectedItemIndex();

				//如果一项都没有被选择
				if(iFirstSelectedIndex==-1)
				{
					Session["Selection"]=null;
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].email_user_main_top");
					return;
				}

				//得到选择的那一行的专题名称
				strzt=DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[0].Text;
				strzt = strzt.Replace("&nbsp;","");


				Session.Add("Selection",strzt);
				//刷新top界面
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].email_user_main_top");


		}

		/// <summary>
		/// 处理双击行事件
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="iMouseDblClickedRowIndex"></param>
		/// <param name="iMouseDblClickedColumnIndex"></param>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			String struserid;

			int iFirstSelectedIndex = this.DataGridPro1.GetFirstSelectedItemIndex();

			//得到选择的那一行的专题名称
			struserid=DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[0].Text;
			struserid = struserid.Replace("&nbsp;","");

			Session.Add("Email_UserID",struserid);	

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		#region 点击check后提交

		//给全部TEMPLATE区的CHECKBOX附加按事件
		private void AttatchCheckBoxEvent()
		{
			for( int index=0; index<DataGridPro1.theDataGrid.Items.Count; index++)
			{
				// Cell 0 holds the checkbox column inserted at index 0, and Controls[0] is the box
				// from TemplateCheckBox.
				CheckBox ck=(CheckBox)DataGridPro1.theDataGrid.Items[index].Cells[0].Controls[0];
				ck.CheckedChanged += new EventHandler(this.Check_Clicked);
			}
		}
		//选中后情况的真相
		private void Check_Clicked(object sender, EventArgs e)
		{
			CheckBox ck=(CheckBox)sender;

			// The checkbox's parent is the cell and the cell's parent is the row. Cells[1] is 用户名:
			// checking row 2 for user a stores ViewState["CheckedRow2"] = "a", and unchecking
			// stores null.
			DataGridItem item=(DataGridItem)ck.Parent.Parent;

			//得到CHECKBOX所在行的网格号
			int cur_gridno = item.ItemIndex;

			//依状态更改VIEWSTATE 
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(i==cur_gridno)
				{
					if(ck.Checked==true)
					{
						ViewState.Add(string.Format("{0}","CheckedRow"+i.ToString()),DataGridPro1.theDataGrid.Items[i].Cells[1].Text);								
					}
					else
					{
						
						ViewState.Add(string.Format("{0}","CheckedRow"+i.ToString()),null);
					}
					
				}
			}

			// Posts the top frame with action=Selection, which enables its 确定 button.
			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]","email_user_main_top.aspx?action=Selection");

		}

		#endregion

		private void Do_Confirm()
		{
			// The zero check also guarantees that the joined string below is non-empty.
			if(IsAailableRow() == 0)
			{
				JSUtil.Alert(this,"没有选择用户！");
				return;
			}

			Session["Email_UserID"] = null;
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(ViewState[string.Format("CheckedRow{0}",i.ToString())] !=null)
				{
					// Appending to a null session value gives just the new text. Rows 0 and 3
					// holding a and b build "a,b,", and the next line drops the final comma to
					// leave "a,b".
					Session["Email_UserID"]+=ViewState[string.Format("CheckedRow{0}",i.ToString())].ToString()+",";
				}

			}

			Session["Email_UserID"]= Session["Email_UserID"].ToString().Remove((Session["Email_UserID"].ToString().Length-1),1);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		/// <summary>
		/// 情况使用签收到的所有viewstate
		/// </summary>
		private void Viewstate_Clear()
		{
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				ViewState[string.Format("CheckedRow{0}",i.ToString())]=null;
			}
		}
		/// <summary>
		/// 类型：函数
		/// 返回值：符合要求的记录数
		/// 用途：判断是否有符合要求记录
		/// </summary>
		/// <returns></returns>
		private int IsAailableRow()
		{
			int i =0;

			for(int row_loop=0;row_loop<this.DataGridPro1.theDataGrid.Items.Count;row_loop++)
			{
				// Do_Confirm only tests this count against zero.
				if(ViewState[string.Format("CheckedRow{0}",row_loop.ToString())]!=null)
				{
					i++;
				}
			}

			return i;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.email_user_choose_main_Init);
		
		}
		#endregion


		//*****************INIT***********************
		private void email_user_choose_main_Init(object sender, System.EventArgs e)
		{
			//********DataGrid 属性设定************
			//多选
			DataGridPro1.bAllowMultiSelection = false;
			//单选
			DataGridPro1.bAllowSelection = false;
			//行宽
			DataGridPro1.szColumnsWidth = "40,100,100";//进行字符串分割

			if(!Page.IsPostBack)
			{
				//总体对齐方式
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}


			//用户名 备注列
			string[] str_auto_columns = {"用户名","备注"};
			
			// Columns are added before Load on every request, so postbacks keep the layout that
			// the checkbox code indexes into.
			for(int i = 0 ;i <= str_auto_columns.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText=str_auto_columns[i];
				bc.DataField= str_auto_columns[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}


			TemplateColumn tc= new TemplateColumn();
			tc.HeaderText= "选择";
			tc.ItemTemplate = new TemplateCheckBox();
			// Inserted at 0, so the order becomes checkbox, 用户名, 备注, which matches the widths
			// "40,100,100".
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);
		}
		//*********************************************
		public class TemplateCheckBox  : ITemplate
		{
			public CheckBox ckSet;
			/// <summary>
			/// Runs once per row, so ckSet ends up as the last row's box; AutoPostBack makes every
			/// click post back.
			/// </summary>
			public void InstantiateIn(Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID="ckSet";
				ckSet.Enabled=true;
				ckSet.AutoPostBack =true;
				container.Controls.Add(ckSet);
			}
		}
	}
}
