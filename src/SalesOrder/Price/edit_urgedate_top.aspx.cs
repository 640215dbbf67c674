/*
 * Holds the code-behind for two framed follow-up screens on quotes: the edit set's toolbar, and
 * the show set's empty shell, lower grid, header form and toolbar. edit_urgedata_top swaps between
 * two toolbars and turns button clicks into one-shot Session flags (strAdd, strSave, strEdit,
 * strDeleteRow and others) before submitting the form in frame_main or frame_below. It also reads
 * flags other requests leave in Session to enable or disable its Save, Edit and Delete buttons.
 * The show pages move a quote number from Session into ViewState and use it to load today's
 * follow-up lines into a grid and the quote header into text boxes.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Price
{
	#region  edit_urgedate_top
	public class edit_urgedata_top : Page
	{
		protected Toolbar Toolbar2;
		protected Toolbar Toolbar1;


		#region 激活/冻结工具栏,交替显示
		/// <summary>
		/// Toolbar1 carries the normal buttons and Toolbar2 the row-edit Exit and Save; callers
		/// pass (true,false) or (false,true), so the two are shown alternately.
		/// </summary>
		private void VisibleToolbar(bool bTb1, bool bTb2)
		{
			Toolbar1.Visible = bTb1;
			Toolbar2.Visible = bTb2;
		}
		#endregion
		#region 页面设计的各个控件及其处理代码
		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region Session==null
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion
			#region !PostBack：冻结保存，修改按钮：MAJOR
			// A fresh page shows Toolbar1 with Save, Edit and Delete disabled.
			if(!IsPostBack)
			{
                VisibleToolbar( true, false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);				
				
			}
			#endregion
			#region 送删除模式：MAJOR
			// Same two-step as the main frame. The confirmed Delete reloads this frame with
			// ?DeleteRow=Yes, the flag passes through ViewState and is handled at once as
			// strDeleteRow for frame_below, and the form action is reset to drop the query string.
			if (Request.QueryString["DeleteRow"]!=null)
			{
				this.ViewState.Add("Delete","yes");
				JSUtil.ExecuteStartup(this, "edit_urgedata_top.action=\"edit_urgedata_top.aspx\"");             
			}
			if (this.ViewState["Delete"]!=null)
			{
				this.ViewState.Remove("Delete");
                Session.Add("strDeleteRow","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");
			}
			#endregion

			#region 获取调用edit_urgedata_main.aspx页面的Session["EnableToolbar"],，激活/冻结按钮：MAJOR
			// Only the exact strings "true" and "false" change Edit and Delete; any other value
			// leaves them as they are, and the key is removed in every case.
			if (Session["EnableToolbar"]!= null)
			{
				if (Session["EnableToolbar"].ToString() == "true")
				{	
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}
				else  if (Session["EnableToolbar"].ToString() == "false")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				}
				Session.Remove("EnableToolbar");
			}
			#endregion
	
			#region 获取报价传来的Session["...."]
			// SaveEditSuccess restores Toolbar1 with Edit and Delete off, then returns. Any
			// btnSaveToFalse or btnSaveToTrue set for the same request stays in Session for a
			// later load.
			if (Session["SaveEditSuccess"]!= null)//编辑之后点击“保存”键，初始化top工具栏
			{
                Session.Remove("SaveEditSuccess");
				VisibleToolbar( true, false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				return;
			}
			// Disables all three buttons and returns before the btnSaveToTrue check.
			if (Session["btnSaveToFalse"]!= null)
			{
				Session.Remove("btnSaveToFalse");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
                return;
			}
			// Set by the main frame after InspectData passes on Add, which enables Save for the
			// new entry.
			if (Session["btnSaveToTrue"]!= null)
			{
				Session.Remove("btnSaveToTrue");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
			}
			#endregion
		}
		#endregion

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
			this.Toolbar1.ButtonClick +=new EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick +=new EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#region 建立Toolbar的按钮检测:(Toolbar1)
		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(), so these strings must match the
		/// toolbar button's ToString format and the button IDs in the markup.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);				
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{                    
                // Add disables Edit and Delete and sends strAdd to frame_main. That page validates
                // the dates and, on success, sends btnSaveToTrue back here.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				Session.Add("strAdd", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].edit_urgedata_main");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
                // Editing a row swaps to Toolbar2 and signals frame_below with strEdit.
                VisibleToolbar( false, true);
				Session.Add( "strEdit", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Only asks for confirmation here; the confirmed URL brings DeleteRow=Yes back to
				// this page, where Page_Load passes strDeleteRow on.
				JSUtil.Confirm( this, "您确定要删除此跟催记录项吗?",
					"parent.frames[\"frame_top\"].edit_urgedata_top","edit_urgedata_top.aspx?DeleteRow=Yes");
			} 
 			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// strSave makes frame_main either confirm dropping the follow-up or validate and
				// store the dates, depending on its CheckBox1.
				Session.Add( "strSave", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].edit_urgedata_main");
			}
		}
		#endregion
		#region 建立Toolbar2的按钮检测：(Toolbar2)
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExitEditRow")
			{
				// Leaving row edit restores Toolbar1 with Edit and Delete off and tells
				// frame_below through strExitByEditRow.
				VisibleToolbar( true, false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				Session.Add( "strExitByEditRow", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSaveEditRow")
			{
				// Toolbar2 stays visible here; the SaveEditSuccess branch of Page_Load is what
				// swaps back to Toolbar1.
				Session.Add( "strSaveEdit", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");			
			}
		}
		#endregion
		#endregion
		#endregion
	}
    #endregion

	#region edit_urgedateshow

	/// <summary>
	/// Has no logic of its own; only the Load handler is wired, and it does nothing.
	/// </summary>
	public class edit_urgedateshow : Page
	{
		#region 页面设计的各个控件及其处理代码
		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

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
		}
		#endregion
		#endregion
	}
	#endregion
	#region edit_urgedateshow_below
	/// <summary>
	/// Lists the follow-up lines dated today for one quote, read-only, in a two-column grid.
	/// </summary>
	public class edit_urgedateshow_below : Page
	{
		#region 页面三级空间
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion

		#region 数据库连接
		protected SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
		
		#region ShowAll
		/// <summary>
		/// Queries rows whose 跟催日期 equals today, passed as short-date text, for the quote in
		/// ViewState, then binds the first result table to the grid.
		/// </summary>
		private void ShowAll()
		{
			string strToday = System.DateTime.Today.ToShortDateString();

			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;
			DataSet dateSet = new DataSet();
			SqlDataAdapter myCommand = new SqlDataAdapter();
			myCommand.SelectCommand = Command;

			sqlConnection1.Close();
			sqlConnection1.Open();
			Command.CommandText = "select  行号, 跟催说明   from   销售订单_报价跟催    where   跟催日期=@Today  AND  报价单号=@QuoteID";
			Command.Parameters.Add(new SqlParameter("@Today", strToday));
			Command.Parameters.Add(new SqlParameter("@QuoteID", this.ViewState["strQuoteIDBelow"].ToString()));
			myCommand.Fill(dateSet);
			sqlConnection1.Close();
			// The bound columns added in Init take their DataField from the same names as the
			// SELECT list, so a column renamed in one place must be renamed in the other.
			DataGridPro1.DataSource = dateSet.Tables[0];
			DataGridPro1.DataBind();
		}
		#endregion
		#region 页面设计的各个控件及其处理代码
		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region Session==null
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion
			#region 引用报价单号:将它作为模块级变量，恒定传入！
			if( Session["strQuoteIDBelow"]!= null )
			{
				// Only when a quote number arrives in Session are the widths set and the grid
				// filled; the width string has one entry per column.
				this.ViewState.Add("strQuoteIDBelow",Session["strQuoteIDBelow"].ToString());
				Session.Remove("strQuoteIDBelow");
				DataGridPro1.szColumnsWidth = "80,465";
				ShowAll();//在init方法中不行！必须在此处！
			}
			#endregion
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。	

			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{  
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(this.edit_urgedateshow_below_Init);
		}

		/// <summary>
		/// Builds the two bound columns on every request, during Init and before view state loads,
		/// and turns off row selection.
		/// </summary>
		private void edit_urgedateshow_below_Init(object sender, System.EventArgs e)
		{
			string[] strHeaders = new string[2];
			strHeaders[0] = "行号";
			strHeaders[1] = "跟催说明";
            DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
            // i runs 0..1, giving one column per header; each column's header text and DataField
            // are the same string.
            for (int i=0;i<=strHeaders.GetUpperBound(0);i ++)
            {
                BoundColumn myBoundColumn = new BoundColumn();
                myBoundColumn.HeaderText  = strHeaders[i];
                myBoundColumn.DataField   = strHeaders[i];
                DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }
		}
		#endregion
		#endregion
	}
	#endregion
	#region edit_urgedateshow_main
	/// <summary>
	/// Read-only copy of the main frame's header display: the same lookups fill the boxes, but
	/// nothing is validated or saved.
	/// </summary>
	public class edit_urgedateshow_main : Page
	{
		#region DATA MANIPULATION
		/// <summary>
		/// Same lookup as in edit_urgedata_main: strFlag selects the table, and the result is null
		/// when no row matches.
		/// </summary>
		private string GetNameByID( string strID, string strFlag)
		{
			string nameID = null;

			SqlDataReader reader;
			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();

			if (strFlag == "ClientID")
			{
				Command.CommandText = "select 客户简称   from  基础信息_客户档案  where  客户编号=@ID";
			}
			else if  (strFlag == "DeptID")
			{			
				Command.CommandText = "select 部门名称   from  基础信息_部门编号  where  部门编号=@ID";
			}
			else if  (strFlag == "SaleMan")
			{			
				Command.CommandText = "select 员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			}
			else  if (strFlag == "MakeList")
			{
				Command.CommandText = "select  员工姓名  from  系统数据_单据用户   where  用户帐号=@ID";
			}
			Command.Parameters.Add(new SqlParameter("@ID", strID));
			reader = Command.ExecuteReader();
			if (reader.Read())
			{
				nameID = reader[0].ToString().Trim();
			}
			reader.Close();
			sqlConnection1.Close();
			return nameID;
		}

		/// <summary>
		/// Unlike the edit version, it does not keep the next follow-up date in ViewState, since no
		/// method here compares it.
		/// </summary>
		private void ShowAll()
		{
			DataSet dateSet = new DataSet();
			SqlCommand cmd = new SqlCommand();
			SqlDataAdapter myCommand = new SqlDataAdapter();
			myCommand.SelectCommand = cmd;
			cmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();

            string[] strFields = new string[4];
			strFields[0] = "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			strFields[1] = "DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期";
			strFields[2] = "客户编号";
			strFields[3] = "销售员";

			cmd.CommandText = "select  "+strFields[0];
			for (int i=1;i<=strFields.GetUpperBound(0);i ++)
			{
				cmd.CommandText = cmd.CommandText + "," + strFields[i];
			}
			cmd.CommandText += " from  销售订单_报价主表   where  报价单号=@QuoteID"; 
			cmd.Parameters.Add(new SqlParameter("@QuoteID", this.ViewState["strQuoteIDMain"].ToString()));
			myCommand.Fill(dateSet);
			sqlConnection1.Close();
			DataTable dt = dateSet.Tables[0];
			if ( (dt != null) &&(dt.Rows.Count != 0))
			{
				txtQuoteDate.Text = dt.Rows[0][0].ToString().Trim();

				txtNextUrgeDate.Text = dt.Rows[0][1].ToString().Trim();
				if ( dt.Rows[0][2].ToString().Trim() != "")
				{
					txtClientID.Text = dt.Rows[0][2].ToString().Trim() + " ." +GetNameByID(dt.Rows[0][2].ToString().Trim(), "ClientID");
				}
				if ( dt.Rows[0][3].ToString().Trim() != "")
				{
					txtSaleMan.Text = dt.Rows[0][3].ToString().Trim() + " ." +GetNameByID(dt.Rows[0][3].ToString().Trim(), "SaleMan");
				}
			}
			txtQuoteID.Text = this.ViewState["strQuoteIDMain"].ToString();
			string strToday = System.DateTime.Today.ToShortDateString();
			txtCurrentUrgeDate.Text = strToday;
		}
		#endregion
		#region 页面设计的各个控件及其处理代码
		#region 页面三级空间
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;

		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtQuoteDate;
		protected System.Web.UI.WebControls.TextBox txtNextUrgeDate;
		protected System.Web.UI.WebControls.TextBox txtCurrentUrgeDate;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtSaleMan;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		#endregion
		#region 数据库连接
		protected SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region Session==null
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion
			#region 引用报价单号:将它作为模块级变量，恒定传入！
			// Loads only when a quote number is waiting in Session; ViewState holds it afterwards
			// for ShowAll.
			if( Session["strQuoteIDMain"]!= null )
			{
				this.ViewState.Add("strQuoteIDMain",Session["strQuoteIDMain"].ToString());
				Session.Remove("strQuoteIDMain");
				ShowAll();
			}
			#endregion
		}
		#endregion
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
		}
		#endregion
		#endregion
	}
	#endregion
	#region edit_urgedateshow_top
	/// <summary>
	/// Toolbar for the show screen; only the Exit and Help buttons are handled.
	/// </summary>
	public class edit_urgedateshow_top : Page
	{
		protected Toolbar Toolbar1;

		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region Session==null
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion
		}
		#endregion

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
			this.Toolbar1.ButtonClick +=new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#region 建立Toolbar的按钮检测:(Toolbar1)
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// btnEdit is disabled on every Help click, before the help lookup.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				// Help is looked up first as a static page under the application's help folder,
				// then through DBUtil.IsHelpExists for the generic help page; failing both, the
				// user gets the message from Info(1400).
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SalesOrder\Price\edit.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Price/edit.htm", 250);
					return;
				}
				if (DBUtil.IsHelpExists("SalesOrder/Price/edit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Price/edit.aspx", 250);
					return;
				}
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
			}
		}
		#endregion
		#endregion
	}
	#endregion

}
