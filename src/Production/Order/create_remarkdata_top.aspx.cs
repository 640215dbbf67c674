/*
 * Drives the toolbar frame of a remark-entry screen for a sales quote. It switches between four
 * toolbars that act as modes and passes requests to sibling frames through Session keys. When a
 * quote number arrives from the main window, GetDataByQuoteID fills the client fields and
 * InspectRemarkByQuoteID checks whether remarks already exist. If they do, the browse toolbar
 * (Toolbar2) is shown and the remark grid form in frame_main is submitted. If not, the entry
 * toolbar (Toolbar1) is shown and frame_main loads create_remarkdata_main.aspx. On later
 * postbacks, flags that other frames leave in Session reset the toolbars, and each button handler
 * sets a Session key before submitting a form in frame_main.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		create_remarkdata_top 的摘要说明。
	/// </summary>
	public class create_remarkdata_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtGroupCode;
		protected System.Web.UI.WebControls.TextBox txtClientName;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;
		/// <summary>
		/// Both query methods share this one connection, and each closes it before opening it,
		/// because calling Open on a connection that is already open throws.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		#region "方法"
		/// <summary>
		/// Joins the quote master table to the client archive on client number to get the client
		/// number and short name for one quote. Only the first row is used; when nothing matches,
		/// both text boxes keep their earlier values.
		/// </summary>
		private void GetDataByQuoteID(string strQuoteID)
		{
			//从报价主表中获得客户名称和客户编号
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText = "  SELECT  A.客户编号, B.客户简称  " +
				"   FROM   销售订单_报价主表 A  INNER JOIN   基础信息_客户档案  B  ON  A.客户编号 = B.客户编号  where  报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@QuoteID", strQuoteID));
			System.Data.SqlClient.SqlDataReader dr = sqlCommand1.ExecuteReader();
			if(dr.Read())
			{
				txtClientID.Text = dr[0].ToString().Trim();
				txtClientName.Text = dr[1].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Builds the document number that remark rows are stored under: the quote number padded on
		/// the right with spaces to 9 characters, followed by "000". For example, "Q1234" (5
		/// characters) gets four spaces and becomes "Q1234    000". A number of 9 or more
		/// characters gets no padding, so "ABCDEFGHIJ" becomes "ABCDEFGHIJ000".
		/// </summary>
		private string GetBillID(string strQuoteID)		    //返回BillID,为查询是否输入过备注做准备.
		{
			string tempQuoteId = strQuoteID;
			for (int i = tempQuoteId.Length; i < 9; i++)
			{
				tempQuoteId += " ";
			}
			tempQuoteId += "000";
			return tempQuoteId;
		}

		/// <summary>
		/// Returns true only when a remark row of kind 'QUO' exists for the padded document number
		/// and its row number is not empty. A missing row gives false, and so does a NULL row
		/// number, because ToString turns it into "".
		/// </summary>
		private bool InspectRemarkByQuoteID(string strQuoteID)
		{
			//判断是否在备注资料中已有此报价单号
			bool bResult = false;
			string strBillID = GetBillID(strQuoteID);
			System.Data.SqlClient.SqlCommand sqlCommand2 = new System.Data.SqlClient.SqlCommand();
			sqlCommand2.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand2.CommandText = "select   行号  from   基础信息_单据备注   where  单据种类='QUO'  and   单据号=@BillID ";
			sqlCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BillID", strBillID));
			System.Data.SqlClient.SqlDataReader dr = sqlCommand2.ExecuteReader();
			if(dr.Read())
			{
				if (dr[0].ToString()!="")
				{
					bResult = true;
				}
			}
			dr.Close();
			sqlConnection1.Close();
			return bResult;
		}

		/// <summary>
		/// Every call on this page shows exactly one toolbar: Toolbar1 for new remarks, Toolbar2
		/// for browsing existing ones, Toolbar3 while adding a grid row, and Toolbar4 while editing
		/// a row.
		/// </summary>
		private void VisibleToolbar(bool bTb1,bool bTb2,bool bTb3,bool bTb4)
		{
			//设置Toolbar1-4可见性
			Toolbar1.Visible = bTb1;
			Toolbar2.Visible = bTb2;
			Toolbar3.Visible = bTb3;
			Toolbar4.Visible = bTb4;
		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//判断是否该页面为失效的前提下被打开的!
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Without a user id in Session, the request is sent to the login page and none of
				// the code below runs.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// The double-click handler is attached on the first load only, since control
				// attributes are carried in ViewState across postbacks.
				txtGroupCode.Attributes.Add("Ondblclick", "dblClick()");
			}
		
			if (Session["strSelectQuoteID"]!=null)				//获得主窗体中选择的报价单号(用于备注输入)
			{
				// The quote number is moved from Session into ViewState and removed from Session.
				// This branch therefore runs once per selection, while the number stays with the
				// page for later postbacks.
				ViewState.Add("strSelectQuoteID",Session["strSelectQuoteID"].ToString());
				Session.Remove("strSelectQuoteID");

				txtQuoteID.Text = ViewState["strSelectQuoteID"].ToString();
				GetDataByQuoteID(ViewState["strSelectQuoteID"].ToString() );
				//在备注资料查询本单号是否已经有备注资料
				if (InspectRemarkByQuoteID(ViewState["strSelectQuoteID"].ToString() )==true)
				{
					// Remarks already exist, so the browse toolbar is shown with edit and delete
					// turned off, and the group code is locked. The quote number is passed to the
					// grid frame through strRemarkQuoteID before that frame's form is submitted.
					VisibleToolbar(false,true,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",false);        //删除按钮初始状态为灰色(不可用),要删除在DataGrid中选行再说...
					UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",false);			//修改按钮初始状态为灰色(不可用),要修改在DataGrid中选行再说...

					txtGroupCode.Enabled = false;			//从主返回,在备注资料查询本单号是否已经有备注资料的功能..

					Session.Add("strRemarkQuoteID",ViewState["strSelectQuoteID"].ToString());
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				}
				else															//从主返回,有新的备注资料输入
				{
					// strAdd in ViewState marks that this page is entering new remarks rather than
					// browsing existing ones.
					ViewState.Add("strAdd","yes");
					VisibleToolbar(true,false,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete",false);        //删除按钮初始状态为灰色(不可用),要删除在DataGrid中选行再说...
					JSUtil.ExecuteStartup(this, "this.parent.document.frames[\"frame_main\"].location=\"create_remarkdata_main.aspx\"");
				}
			}
			else			//保存成功后,重新设置Toolbar1-4可见性
			{
				// On each load without a new quote, only the first Session flag found is handled,
				// in this order: SaveSuccess, SaveSuccessEdit, EnableToolbar, strGroupItem. The
				// first three are removed once read.
				if (Session["SaveSuccess"] != null)
				{
					Session.Remove("SaveSuccess");
					VisibleToolbar(false,true,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",false);			//修改按钮初始状态为灰色(不可用),刚保存成功嘛...没东西可以修改士..
					UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",false);		//删除按钮初始状态为灰色(不可用),刚保存成功嘛...没东西可以删除士..

				}
					//保存成功后,Toolbar4的保存成功情况
				else if(Session["SaveSuccessEdit"] != null)
				{
					Session.Remove("SaveSuccessEdit");
					VisibleToolbar(false,true,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",false);			//修改按钮初始状态为灰色(不可用),刚保存成功嘛...没东西可以修改士..
                    UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",false);		//删除按钮初始状态为灰色(不可用),刚保存成功嘛...没东西可以删除士..
				}
					//能不能修改删除
				else if(Session["EnableToolbar"] != null)
				{
					// EnableToolbar holds the text "true" or "false". Any other value leaves the
					// buttons unchanged, but the key is still removed.
					if (Session["EnableToolbar"].ToString() == "true")
					{
						UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",true);
						UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete",true);
					}
					else if (Session["EnableToolbar"].ToString() == "false")
					{
						UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",false);
						UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete",false);
					}
					Session.Remove("EnableToolbar");
				}
					//取得分组代码
				else if(Session["strGroupItem"]!=null)							
				{
					// The group code chosen elsewhere is shown, and the main-frame form is then
					// submitted.
					txtGroupCode.Text = Session["strGroupItem"].ToString();
					JSUtil.SubmitForm(this, "top.frames[\"frame_main\"].create_remarkdata_main");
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar4.ButtonClick += new System.EventHandler(this.Toolbar4_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region Toolbarbutton的事件
		//Toolbar1的事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text that sender.ToString() returns, which is
			// "ToolbarButton - " followed by the button id. A button not matched in a handler does
			// nothing.
			if (sender.ToString() == "ToolbarButton - btnExit")			//退出
			{
				JSUtil.CloseParent(this);								//关闭父窗体
				return;
			}
			//3个按钮绝大部分时候是灰色(不操作),特殊情况时是可用的(输入的时候),这时要执行Server代码
			if (sender.ToString() == "ToolbarButton - btnAdd")			//在备注资料查询本单号没有备注资料,所以要添加新的备注..
			{
				// The main frame learns which action was pressed from the Session "Event" value,
				// and Session.Add replaces any earlier value.
				txtGroupCode.Enabled = false;							//添加备注后(点添加行),不能再修改组名
				Session.Add("Event","strAdd");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_main");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnDelete")		//删除主表对应的所有数据
			{
				Session.Add("Event","strDelete");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_main");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")			//保存主表对应的内容
			{
				Session.Add("Event","strSave");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_main");
				return;
			}
		}
		//Toolbar2的事件
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExitEdit")	
			{
				JSUtil.CloseParent(this);								//关闭父窗体
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnAddRowEdit")		//DataGrid中的增加行
			{
				// The toolbar is switched to add-row (Toolbar3) or edit-row (Toolbar4) before
				// submitting, so it stays in that mode while the grid frame handles the Event
				// value.
				VisibleToolbar(false,false,true,false);
				Session.Add("Event","strAddRowEdit");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnEditRow")		//DataGrid中的修改行
			{
				VisibleToolbar(false,false,false,true);
				Session.Add("Event","strEditRow");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnDeleteEdit")		//DataGrid中的删除行
			{
				// Deleting a row uses its own Session key, strDeleteRow, instead of Event, and the
				// toolbar is left as it is.
				Session.Add("strDeleteRow","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
		}

		//Toolbar3的事件
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExitAddRow")		//退出增加行
			{
				// Leaving add-row mode returns to the browse toolbar with edit and delete
				// disabled, as on first display, and tells the grid frame through Event to redraw.
				VisibleToolbar(false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",false);			//修改按钮初始状态为灰色(不可用),...
				UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",false);		//删除按钮初始状态为灰色(不可用),...
				Session.Add("Event","ShowByExitAddRow");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnSaveAddRow")		//保存增加行
			{
				// Saving the new row is signalled by strSaveAddRow. The toolbar is switched back
				// only after the grid frame sets SaveSuccess, which the postback branch of
				// Page_Load reads.
				Session.Add("strSaveAddRow","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
		}
		
		//Toolbar4的事件
		private void Toolbar4_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExitEditRow")	//退出编辑行
			{
				// Leaving edit-row mode mirrors leaving add-row mode but sends ShowByExitEditRow
				// as the Event.
				VisibleToolbar(false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow",false);		//修改按钮初始状态为灰色(不可用),...
				UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit",false);	//删除按钮初始状态为灰色(不可用),...
				Session.Add("Event","ShowByExitEditRow");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnSaveEditRow")	//保存编辑行
			{
				// Saving the edited row is signalled by strSaveEditRow. The browse toolbar returns
				// once SaveSuccessEdit is found on a later load.
				Session.Add("strSaveEditRow","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");
				return;
			}
		}

		#endregion
	}
}
