/*
 * Runs the top frame of a sales-order status query. It turns the begin/end order-number boxes and
 * five status check boxes into a SQL WHERE fragment, puts it in Session, and submits the
 * querystatus_main form in the sibling frame_main frame. InsTextBox must run before InsCheckBox:
 * the begin-number term is appended with no joining "and", so it has to come first while the
 * per-request strQueryTerm field is still null. Page_Load also acts as the return point for
 * dialogs, picking up values they leave in Session (chosen order number, filter table, search
 * state, Event) on the next load. In both order-number boxes, "ALL" means no bound in that
 * direction.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Services;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// querystatusstatus_top 的摘要说明。
	/// </summary>
	public class querystatusstatus_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// A status box left unchecked excludes that status code from the query; a checked box
		/// keeps it, so with all five checked no status condition is added.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cbxNA;
		protected System.Web.UI.WebControls.CheckBox cbxOP;
		protected System.Web.UI.WebControls.CheckBox cbxSH;
		protected System.Web.UI.WebControls.CheckBox cbxCL;
		protected System.Web.UI.WebControls.CheckBox cbxPE;
		/// <summary>
		/// An empty begin box is treated like "ALL" (no lower bound), but InsTextBox rejects an
		/// empty end box.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtBeginID;
		protected System.Web.UI.WebControls.TextBox txtEndID;

        /// <summary>
        /// Every page instance gets its own connection from the BrametraSqlConnectionString app
        /// setting.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// 查询条件
        /// </summary>
        protected string strQueryTerm = null;
		/// <summary>
		/// Returns true only when the given order number exists in the order header table with a
		/// non-blank value. The number is passed as a parameter, so it needs no quoting here, and
		/// the shared connection is opened and closed within the call.
		/// </summary>
		private bool InspectSaleOrderID(string strSaleOrderID)
		{
			bool bRet = false;
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;

            // Closing first lets the Open below succeed even if an earlier step left the shared
            // connection open, since SqlConnection.Open throws on a connection that is already
            // open.
            sqlConnection1.Close();
            sqlConnection1.Open();

			//对于输入的销售订单号在数据库中进行查询
			sqlcmd.CommandText="select   销售订单号   from   销售订单_订单主表   where  销售订单号=@SaleOrderID  ";
			sqlcmd.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID));
			SqlDataReader dr=sqlcmd.ExecuteReader();
			// Only the first row is read; an empty result makes Read return false, so the method
			// returns false.
			if(dr.Read() && dr[0].ToString().Trim()!="")
			{
				bRet=true;
			}
			// The reader is closed before the connection so that the next lookup in the same
			// request can reuse it, for example checking the begin number and then the end number.
			dr.Close();
			sqlConnection1.Close();
			return bRet;
		}
		//用于加入有关状态的筛选条件
		private void InsCheckBox()
		{
			// Each unchecked box appends a not-equal test on the status column, joined with " and
			// " whenever strQueryTerm already holds something. Example: with NA and SH unchecked
			// and no order-number terms, the result is 状态!='NA' and 状态!='SH', each qualified by
			// the header table name; with every box checked nothing is added.
			if (!cbxNA.Checked)
			{
				if (strQueryTerm!=null)
				{
					strQueryTerm+=" and ";
				}
				strQueryTerm+=" 销售订单_订单主表.状态!='NA' ";
			}
			if (!cbxCL.Checked)
			{
				if (strQueryTerm!=null)
				{
					strQueryTerm+=" and ";
				}
				strQueryTerm+=" 销售订单_订单主表.状态!='CL' ";
			}
			if (!cbxOP.Checked)
			{
				if (strQueryTerm!=null)
				{
					strQueryTerm+=" and ";
				}
				strQueryTerm+=" 销售订单_订单主表.状态!='OP' ";
			}
			if (!cbxPE.Checked)
			{
				if (strQueryTerm!=null)
				{
					strQueryTerm+=" and ";
				}
				strQueryTerm+=" 销售订单_订单主表.状态!='PE' ";
			}
			if (!cbxSH.Checked)
			{
				if (strQueryTerm!=null)
				{
					strQueryTerm+=" and ";
				}
				strQueryTerm+=" 销售订单_订单主表.状态!='SH' ";
			}
		}
		//用于加入有关订单号的筛选条件
		private int InsTextBox()
		{
			// Shows an alert and returns -1 when either order number fails validation; otherwise
			// appends the order-number terms and returns 0. Callers stop on -1 without writing
			// anything to Session.
			string csSaleOrder;
			string csSaleOrder1;

			//加入开始销售订单号的限制条件
			if (txtBeginID.Text.ToString().Trim()!="ALL" && txtBeginID.Text.Trim()!="")
			{
				// A lower bound is kept only for a number that exists in the database. It is
				// written as a quoted literal with single quotes doubled, and appended with no
				// "and" because nothing has been added to strQueryTerm earlier in the request.
				if (!InspectSaleOrderID(txtBeginID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的开始销售订单号码有误！");
					return -1;
				}

				strQueryTerm=strQueryTerm +" 销售订单号>= '"+txtBeginID.Text.ToString().Trim().Replace("'","''")+"'";
			}
			
			//检察结束区间订单			
			if (txtEndID.Text.Trim()=="")
			{
				// Unlike the begin box, an empty end box is an error rather than "no bound"; the
				// user must enter a number or "ALL".
				JSUtil.Alert(this," 结束销售订单号码不能为空！");
				return -1;
			}

			if (txtEndID.Text.ToString().Trim()!="ALL")
			{
				csSaleOrder=txtEndID.Text.ToString().Trim();
				// The end number must also exist in the order header table before it is used as an
				// upper bound.
				if (!InspectSaleOrderID(csSaleOrder))
				{
					JSUtil.Alert(this," 您输入的结束销售订单号码有误！");
					return -1;
				}

				//如果当前是在设定有开始销售订单的限制条件
				if (txtBeginID.Text.ToString().Trim()!="ALL" && txtBeginID.Text.ToString().Trim()!="")
				{
					csSaleOrder1=txtBeginID.Text.ToString().Trim();
					//如果结束销售订单比开始销售订单要小，返回
					if (csSaleOrder.CompareTo(csSaleOrder1)==-1)
					{
						JSUtil.Alert(this," 结束销售订单号码不能小于开始销售订单号码！");
						return -1;
					}

					// Both branches append the same upper bound. "and " is added only when a begin
					// term is already present, so an end-only query starts with the upper bound
					// itself.
					if (strQueryTerm!=null)
					{
						strQueryTerm+="and ";
					}

					strQueryTerm=strQueryTerm +" 销售订单号<= '"+txtEndID.Text.ToString().Trim().Replace("'","''")+"'";
				}
				else
				{
					if (strQueryTerm!=null)
					{
						strQueryTerm+="and ";
					}

					strQueryTerm=strQueryTerm +" 销售订单号<= '"+txtEndID.Text.ToString().Trim().Replace("'","''")+"'";
				}
			}
			return 0;
		}
		/// <summary>
		/// Handles each load in a fixed order: login check, first-load defaults, then the pending
		/// Session or request signals. Most branches return early so that later ones do not also
		/// fire on the same load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null  ||  Session["uid"].ToString() == "")
			{
				// Response.Redirect ends the request by default, so the code below can rely on
				// Session["uid"] being set.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				// On first load the toolbar is set up for the current user, and Search and Filter
				// stay disabled until an EnableSearch_Filter value of "true" turns them on. Both
				// boxes default to "ALL" and every status is included.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"493");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
				// The Dbl_BeginID and Dbl_EndID request values read further down arrive through
				// hidden fields that the PreRender handlers register on each rendering.
				this.txtBeginID.Attributes.Add("onfocus","textbox_onfocus(this)");
				this.txtBeginID.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				this.txtEndID.Attributes.Add("onfocus","textbox_onfocus(this)");
				this.txtEndID.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				this.txtBeginID.Attributes.Add("Ondblclick","dblClick()");
				this.txtEndID.Attributes.Add("Ondblclick","dblClick1()");
				this.txtBeginID.Text="ALL";
				this.txtEndID.Text="ALL";
				this.cbxCL.Checked=true;
				this.cbxNA.Checked=true;
				this.cbxOP.Checked=true;
				this.cbxPE.Checked=true;
				this.cbxSH.Checked=true;
			}

            // A filter table left in Session is moved to the tblShowBom key before the filter
            // dialog opens. The load stops there, so no other signal is handled in the same round
            // trip.
            if (Session["tblShowFilter"] != null)
            {
                DataTable tblShowFilter = (DataTable)Session["tblShowFilter"];
                Session.Add("tblShowBom", tblShowFilter);
                Session.Remove("tblShowFilter");
                // 调用对话框
                JSUtil.OpenDialog(this, "querystatus_filter_dialog.aspx", 380, 285, "querystatus_top");
				return;
			}
			
			// A "true" Dbl_BeginID or Dbl_EndID opens the order chooser. The startup script resets
			// the hidden field to "false" so the chooser is not reopened on the next post, and the
			// ViewState flag records which box asked for the value.
			if (Request["Dbl_BeginID"]=="true")
			{
				// 脚本清空point
				JSUtil.ExecuteStartup(this, "document.all.Dbl_BeginID.value=\"false\";");
				ViewState.Add("strBeginID","yes");

				// 调用对话框
				JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"querystatus_top");
			}
			if (Request["Dbl_EndID"]=="true")
			{
				// 脚本清空point
				JSUtil.ExecuteStartup(this, "document.all.Dbl_EndID.value=\"false\";");
				ViewState.Add("strEndID","yes");

				// 调用对话框
				JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"querystatus_top");
			}

			// 判断双击的结果
			if (Session["strSaleOrderID"] != null)
			{
				// The order number chosen in the dialog goes to the box flagged in ViewState. If
				// both flags are set, the begin box wins and the end flag remains for a later
				// load. The Session value is removed either way, so it is applied only once.
				if (ViewState["strBeginID"] != null)
				{
					ViewState.Remove("strBeginID");
					this.txtBeginID.Text=Session["strSaleOrderID"].ToString().Trim();
				}
				else if (ViewState["strEndID"]!= null)
				{
					ViewState.Remove("strEndID");
					this.txtEndID.Text=Session["strSaleOrderID"].ToString().Trim();
				}
				Session.Remove("strSaleOrderID");
				return;
			}

			//判断有没有“搜索”的返回
			if (Session["EnableSearch_Filter"]!=null)
			{
				// EnableSearch_Filter holds "true" or "false" as text; any other value only clears
				// the key.
				if (Session["EnableSearch_Filter"].ToString()=="true")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				}
				else if (Session["EnableSearch_Filter"].ToString()=="false")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
				}
				Session.Remove("EnableSearch_Filter");
				return;
			}
			else
			{
				//在子窗口查询返回时，刷新查询结果Frame
				if (Session["Event"] != null)
				{
					// Event "Search" or "Filter" relabels the matching button "全部", so the next
					// click takes its reset branch, and the main frame is resubmitted. Event is
					// not removed here.
					switch(Session["Event"].ToString())
					{
						case "Search":
							Microsoft.Web.UI.WebControls.ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
							tbb.Text="全部";
							tbb.ImageUrl="../../images/all.png";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
							return;
						case "Filter":
							tbb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
							tbb.Text="全部";
							tbb.ImageUrl="../../images/all.png";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
							return;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtBeginID.PreRender += new System.EventHandler(this.txtBeginID_PreRender);
			this.txtEndID.PreRender += new System.EventHandler(this.txtEndID_PreRender);
			this.cbxNA.CheckedChanged += new System.EventHandler(this.cbxNA_CheckedChanged);
			this.cbxOP.CheckedChanged += new System.EventHandler(this.cbxOP_CheckedChanged);
			this.cbxSH.CheckedChanged += new System.EventHandler(this.cbxSH_CheckedChanged);
			this.cbxCL.CheckedChanged += new System.EventHandler(this.cbxCL_CheckedChanged);
			this.cbxPE.CheckedChanged += new System.EventHandler(this.cbxPE_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// The clicked button is identified by its ToString text, which has the form "ToolbarButton
		/// - " followed by the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 点击"退出"按钮所做的操作:
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tbb==null)
				{
					return;
				}
				// The Search button toggles on its caption. "搜索" opens the search dialog and
				// resubmits this frame so Page_Load can react to what the dialog leaves in
				// Session. Any other caption resets the button and sets Event "ShowAll" for the
				// main frame.
				if (tbb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"querystatus_top");
					JSUtil.SubmitForm(this, "querystatus_top");
					return;
				}

				else
				{
					tbb.Text="搜索";
					tbb.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");

					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
					return;
				}
			}

			// 点击"筛选"按钮
			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (tbb==null)
				{
					return;
				}
				// Filter toggles the same way: "筛选" sets strFilter for the main frame, and any
				// other caption resets the button and asks for the full list.
				if (tbb.Text=="筛选")
				{
					Session.Add("strFilter","yes");
					
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
					return;
				}
				else
				{
					tbb.Text="筛选";
					tbb.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");

					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
					return;
				}
			}

			// Query builds the order-number terms first, then the status terms, and hands them to
			// the main frame with strQuery set. An invalid order number stops here after its
			// alert.
			if (sender.ToString()=="ToolbarButton - btnQuery")
			{
				// 加入限制订单号的条件
				if (InsTextBox()==-1)
				{
					return;
				}

                // 加入状态限制的条件
				InsCheckBox();
				if (strQueryTerm!=null)
				{
					Session.Add("strQueryTerm",strQueryTerm);
				}
                Session.Add("strQuery", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
				return;
			}
			// 如果点击"帮助"
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
                // Help is looked for first as a static page on disk, then as a help entry known to
                // the database. When neither exists, a message from ZenberiaDataBase is shown.
                if (System.IO.File.Exists(Server.MapPath("\\brametra") + "\\help\\SalesOrder\\Order\\querystatus.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/querystatus.htm",250);
					return;
				}
				if (DBUtil.IsHelpExists("SalesOrder/Order/querystatus.aspx"))
				{
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Order/querystatus.aspx", 250);
					return;
				}
				ZenberiaDataBase zenberiaDataBase = new ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaDataBase.Info(1400));
			}
		}

		private void txtBeginID_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted Dbl_BeginID value as a hidden field, so the field exists on
			// every rendering and carries its value to the next post.
			RegisterHiddenField("Dbl_BeginID",Request["Dbl_BeginID"]);
		}
		private void txtEndID_PreRender(object sender, System.EventArgs e)
		{
			// Same as the begin box, for Dbl_EndID.
			RegisterHiddenField("Dbl_EndID",Request["Dbl_EndID"]);
		}

		/// <summary>
		/// Each status box change reruns the same steps as the Query button, so toggling a status
		/// refreshes the results at once using the current order-number range.
		/// </summary>
		private void cbxNA_CheckedChanged(object sender, System.EventArgs e)
		{
			//加入结束区间订单的限制条件
			if (InsTextBox()==-1)
			{
				return;
			}

			//加入有关单据状态的限制条件
			InsCheckBox();

			if (strQueryTerm!=null)
			{
				Session.Add("strQueryTerm",strQueryTerm);
			}
            Session.Add("strQuery", "yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
		}

		/// <summary>
		/// Same steps as cbxNA_CheckedChanged; InsCheckBox reads the new state of this box together
		/// with the others.
		/// </summary>
		private void cbxPE_CheckedChanged(object sender, System.EventArgs e)
		{
			//加入结束区间订单的限制条件
			if (InsTextBox()==-1)
			{
				return;
			}

			//加入有关单据状态的限制条件
			InsCheckBox();

			if (strQueryTerm!=null)
			{
				Session.Add("strQueryTerm",strQueryTerm);
			}
            Session.Add("strQuery", "yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
		}

		/// <summary>
		/// Same steps as cbxNA_CheckedChanged, triggered by the OP box.
		/// </summary>
		private void cbxOP_CheckedChanged(object sender, System.EventArgs e)
		{
			//加入结束区间订单的限制条件
			if (InsTextBox()==-1)
			{
				return;
			}

			//加入有关单据状态的限制条件
			InsCheckBox();

			if (strQueryTerm!=null)
			{
				Session.Add("strQueryTerm",strQueryTerm);
			}
            Session.Add("strQuery", "yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
		}

		/// <summary>
		/// Same steps as cbxNA_CheckedChanged, triggered by the SH box.
		/// </summary>
		private void cbxSH_CheckedChanged(object sender, System.EventArgs e)
		{
			//加入结束区间订单的限制条件
			if (InsTextBox()==-1)
			{
				return;
			}


			//加入有关单据状态的限制条件
			InsCheckBox();

			if (strQueryTerm!=null)
			{
				Session.Add("strQueryTerm",strQueryTerm);
			}
            Session.Add("strQuery", "yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
		}

		/// <summary>
		/// Same steps as cbxNA_CheckedChanged, triggered by the CL box.
		/// </summary>
		private void cbxCL_CheckedChanged(object sender, System.EventArgs e)
		{
			//加入结束区间订单的限制条件
			if (InsTextBox()==-1)
			{
				return;
			}
			//加入有关单据状态的限制条件
			InsCheckBox();

			if (strQueryTerm!=null)
			{
				Session.Add("strQueryTerm",strQueryTerm);
			}
            Session.Add("strQuery", "yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querystatus_main");
		}
	}
}
