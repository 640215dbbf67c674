/*
 * Drives the top-frame toolbar of a frameset in which a sibling frame named frame_main shows
 * document lists. Page_Load checks the login, copies an Event value from the query string into
 * Session, and runs record deletion when that event asks for it. It then chooses one of five
 * toolbars from the action value kept in ViewState. The DealWith methods show that toolbar, hide
 * the other four, and enable its buttons according to the SelectionNumber kept in ViewState. The
 * ButtonClick handlers answer clicks by opening dialogs or resubmitting the main frame, passing
 * data to them through Session keys such as Event, strContext and RecordQuery.
 */
namespace brametra.Office.document
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// beonthemove_top 的摘要说明。
	/// </summary>
	public class beonthemove_top : System.Web.UI.Page
	{
		/// <summary>
		/// Only one of these five toolbars is visible on any response; the DealWith method picked
		/// by ViewState["action"] shows its own toolbar and hides the other four.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEnregister;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarTransaction;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarHasten;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarTurnJump;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarWorkOut;

		#region 工具栏功能函数

		/// <summary>
		/// Each DealWith method runs in the same order: toolbar visibility, then the pending search
		/// or filter event, then the selection from the query string, then button states for that
		/// selection.
		/// </summary>
		private void DealWithWorkOutOperation()
		{
			ToolbarWorkOut.Visible = true;
			ToolbarEnregister.Visible = false;
			ToolbarTransaction.Visible = false;
            ToolbarHasten.Visible = false;
            ToolbarTurnJump.Visible = false;

			ToolbarButton tbb;
			// When Session["Event"] is "Search" or "Filter", the matching button's caption becomes
			// "全部" and the main frame is resubmitted. A later click on that button sees the
			// changed caption and takes the branch that resets the list.
			if(Session["Event"] != null)
			{
			switch (Session["Event"].ToString())
			{
				case "Search":
					tbb = UIUtil.GetToolbarButtonByID(ToolbarWorkOut,"btnWorkOutSearch");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_workout");
					}					
					break;
					
				case "Filter":
					tbb = UIUtil.GetToolbarButtonByID(ToolbarWorkOut,"btnWorkOutFilter");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_workout");
					}					
					break;
			}
			}
			// An empty SelectionNumber leaves the ViewState value alone, so the selection survives
			// postbacks that carry no query string.
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				this.ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				// The literal "{*null*}" is how a caller clears the selection; it is stored as
				// null so the check below treats it as no selection.
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{this.ViewState["SelectionNumber"] = null;}
				// Resets the top frame's form action to the bare page URL, so the next postback
				// does not carry this query string again and re-apply the same parameters.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx\"");
			}
			// The edit button serves two roles: "修改" opens the add dialog for changes, and "查询"
			// opens the read-only query dialog. The branch below decides which caption it gets.
			tbb = UIUtil.GetToolbarButtonByID(ToolbarWorkOut,"btnWorkOutEdit");
			if (this.ViewState["SelectionNumber"] != null && this.ViewState["SelectionNumber"].ToString() != "")
			{
				//判断是否已经登记
				DBZenberia dbhexie = new DBZenberia();
				// Joins 协同办公_公文时限 to 协同办公_办理工作 on 办理状态. A row appears only when the document's
				// state matches a defined work entry, which the code treats as already registered.
				// Single quotes in the number are doubled, so O'B becomes O''B inside the literal.
				string strTmp = "select 协同办公_公文时限.办理状态,协同办公_办理工作.办理工作名称,协同办公_办理工作.办理工作编号 ";
				
				strTmp += " from 协同办公_公文时限,协同办公_办理工作";
				strTmp += " where 公文序号='" + this.ViewState["SelectionNumber"].ToString().Replace("'", "''") + "' and 协同办公_办理工作.办理工作编号=协同办公_公文时限.办理状态";
				
				// A result greater than zero locks the record into query mode with delete
				// disabled; otherwise it stays editable and deletable.
				if (dbhexie.ExecuteSelectCommand(strTmp, "协同办公_办理工作") > 0)
				{
					tbb.Text = "查询";
					tbb.ImageUrl = "../../images/query.png";
					UIUtil.EnableToolbarButton(ToolbarWorkOut,"查询",true);
					UIUtil.EnableToolbarButton(ToolbarWorkOut,"删除",false);
				}
				else
				{
					tbb.Text = "修改";
					tbb.ImageUrl = "../../images/edit.png";
					UIUtil.EnableToolbarButton(ToolbarWorkOut,"修改",true);
					UIUtil.EnableToolbarButton(ToolbarWorkOut,"删除",true);
				}
			}
			else
			{
				// EnableToolbarButton is called with the caption text, so with no selection the
				// code must disable the button under whichever caption it currently has, either
				// "修改" or "查询".
				if (tbb.Text == "修改")
				{
					UIUtil.EnableToolbarButton(ToolbarWorkOut,"修改",false);
				}
				else
				{
					UIUtil.EnableToolbarButton(ToolbarWorkOut,"查询",false);
				}
				UIUtil.EnableToolbarButton(ToolbarWorkOut,"删除",false);
			}
		}

		/// <summary>
		/// Mirrors DealWithWorkOutOperation for the registration toolbar, with its own button IDs
		/// and the beonthemove_main_enregister target.
		/// </summary>
		private void DealWithEnregisterOperation()
		{
            //登记管理
			ToolbarEnregister.Visible = true;
			ToolbarWorkOut.Visible = false;
			ToolbarTransaction.Visible = false;
            ToolbarHasten.Visible = false;
            ToolbarTurnJump.Visible = false;

			ToolbarButton tbb;
			if(Session["Event"] != null)
			{
			switch (Session["Event"].ToString())
			{
				case "Search":
					tbb = UIUtil.GetToolbarButtonByID(ToolbarEnregister,"btnEnregisterSearch");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
					}					
					break;
					
				case "Filter":
					tbb = UIUtil.GetToolbarButtonByID(ToolbarEnregister,"btnEnregisterFilter");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
					}					
					break;
			}
			}
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				this.ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{this.ViewState["SelectionNumber"] = null;}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx\"");
			}
			
			tbb = UIUtil.GetToolbarButtonByID(ToolbarEnregister,"btnEnregisterEdit");			
			if (this.ViewState["SelectionNumber"] != null && this.ViewState["SelectionNumber"].ToString() != "")
			{
				//判断是否已经登记
				DBZenberia dbhexie = new DBZenberia();
				string strTmp = "select 协同办公_公文时限.办理状态,协同办公_办理工作.办理工作名称,协同办公_办理工作.办理工作编号 ";
				
				strTmp += " from 协同办公_公文时限,协同办公_办理工作";
				strTmp += " where 公文序号='" + this.ViewState["SelectionNumber"].ToString().Replace("'", "''") + "' and 协同办公_办理工作.办理工作编号=协同办公_公文时限.办理状态";
				
				if (dbhexie.ExecuteSelectCommand(strTmp, "协同办公_办理工作") > 0)
				{
					tbb.Text = "查询";
					tbb.ImageUrl = "../../images/query.png";
					UIUtil.EnableToolbarButton(ToolbarEnregister,"查询",true);
					UIUtil.EnableToolbarButton(ToolbarEnregister,"删除",false);
				}
				else
				{
					tbb.Text = "修改";
					tbb.ImageUrl = "../../images/edit.png";
					UIUtil.EnableToolbarButton(ToolbarEnregister,"修改",true);
					UIUtil.EnableToolbarButton(ToolbarEnregister,"删除",true);
				}
			}
			else
			{
				if (tbb.Text == "修改")
				{
					UIUtil.EnableToolbarButton(ToolbarEnregister,"修改",false);
				}
				else
				{
					UIUtil.EnableToolbarButton(ToolbarEnregister,"查询",false);
				}
				UIUtil.EnableToolbarButton(ToolbarEnregister,"删除",false);
			}
		}

		/// <summary>
		/// The transaction toolbar runs no database check; its edit button is enabled exactly when
		/// a selection exists.
		/// </summary>
		private void DealWithTransactionOperation()
		{
			ToolbarTransaction.Visible = true;
			ToolbarWorkOut.Visible = false;
			ToolbarEnregister.Visible = false;
            ToolbarHasten.Visible = false;
            ToolbarTurnJump.Visible = false;

			if(Session["Event"] != null)
			{
			switch (Session["Event"].ToString())
			{
				case "Search":
					ToolbarButton tbb = UIUtil.GetToolbarButtonByID(ToolbarTransaction,"btnTransactionSearch");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_transaction");
					}			
					break;
					
				case "Filter":
					ToolbarButton tbbb = UIUtil.GetToolbarButtonByID(ToolbarTransaction,"btnTransactionFilter");
					if (tbbb != null)
					{
						tbbb.Text = "全部";
						tbbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_transaction");
					}				
					break;
			}
			}

			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				this.ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{this.ViewState["SelectionNumber"] = null;}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx\"");
			}
			
			// An empty string counts as no selection, the same as null.
			if (this.ViewState["SelectionNumber"] != null && this.ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarTransaction,"修改",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(ToolbarTransaction,"修改",false);
			}
		}

		/// <summary>
		/// Besides toggling its three selection buttons, this toolbar enables the history button
		/// only when 协同办公_催办记录 already holds at least one row for the selected document.
		/// </summary>
		private void DealWithHastenOperation()
		{
			//催办及跟踪
			ToolbarHasten.Visible = true;
			ToolbarWorkOut.Visible = false;
			ToolbarEnregister.Visible = false;
			ToolbarTransaction.Visible = false;
            ToolbarTurnJump.Visible = false;

			ToolbarButton tbb;
			if(Session["Event"] != null)
			{
			switch (Session["Event"].ToString())
			{
				case "Search":
					tbb = UIUtil.GetToolbarButtonByID(ToolbarHasten,"btnHastenSearch");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
					}					
					break;
					
				case "Filter":
					tbb = UIUtil.GetToolbarButtonByID(ToolbarHasten,"btnHastenFilter");
					if (tbb != null)
					{
						tbb.Text = "全部";
						tbb.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
					}					
					break;
			}
			}
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				this.ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{this.ViewState["SelectionNumber"] = null;}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx\"");
			}
			
			if (this.ViewState["SelectionNumber"] != null && this.ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarHasten,"催办",true);
				UIUtil.EnableToolbarButton(ToolbarHasten,"查看公文信息",true);
				UIUtil.EnableToolbarButton(ToolbarHasten,"查看工作流程",true);

				DBZenberia dbhexie = new DBZenberia();
				// count(*) always returns exactly one row, so Rows[0] below exists even when there
				// are no matching records. The alias 记录数 is the column name read back.
				string strTmp = "select 记录数=count(*) from 协同办公_催办记录 where 公文序号='" + this.ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
				dbhexie.ExecuteSelectCommand(strTmp, "协同办公_催办记录");    	
				// The select fills theDataSet under the table name passed in; the count is read
				// from there as text and parsed.
				if (int.Parse(dbhexie.theDataSet.Tables["协同办公_催办记录"].Rows[0]["记录数"].ToString()) > 0)
				{
					UIUtil.EnableToolbarButton(ToolbarHasten,"查看催办历史记录",true);
				}
				else
				{
					UIUtil.EnableToolbarButton(ToolbarHasten,"查看催办历史记录",false);
				}
				
				// Empties the filled table once the count has been read.
				dbhexie.theDataSet.Tables["协同办公_催办记录"].Clear();
			}
			else
			{
				UIUtil.EnableToolbarButton(ToolbarHasten,"催办",false);
				UIUtil.EnableToolbarButton(ToolbarHasten,"查看公文信息",false);
				UIUtil.EnableToolbarButton(ToolbarHasten,"查看工作流程",false);
				UIUtil.EnableToolbarButton(ToolbarHasten,"查看催办历史记录",false);
			}
		}

        /// <summary>
        /// Only shows the toolbar and applies the search or filter caption change; there is no
        /// selection-dependent button state here.
        /// </summary>
        private void DealWithTurnJumpOperation()
        {
            //转办及会办管理
            ToolbarTurnJump.Visible = true;
            ToolbarWorkOut.Visible = false;
            ToolbarEnregister.Visible = false;
			ToolbarTransaction.Visible = false;
            ToolbarHasten.Visible = false;

            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        ToolbarButton tbb = UIUtil.GetToolbarButtonByID(ToolbarTurnJump, "btnTurnJumpSearch");
                        if (tbb != null)
                        {
                            tbb.Text = "全部";
                            tbb.ImageUrl = "../../images/all.png";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_main_Hasten");
                        }
                        break;

                    case "Filter":
                        ToolbarButton tbbb = UIUtil.GetToolbarButtonByID(ToolbarTurnJump, "btnTurnJumpFilter");
                        if (tbbb != null)
                        {
                            tbbb.Text = "全部";
                            tbbb.ImageUrl = "../../images/all.png";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_main_Hasten");
                        }
                        break;
                }
            }
        }

		#endregion

		#region 删除公文记录

		/// <summary>
		/// Deletes the document's rows from six tables in a fixed order, all keyed by 公文序号. The
		/// first failure shows an alert and returns, so later tables are not attempted.
		/// </summary>
		private void DeleteWorkOutRecord(string strID)
		{
			string strCmd;
			DBZenberia dbhexie = new DBZenberia();
			// Doubles single quotes once, up front, so all six statements below share the same
			// escaped value.
			strID = strID.Replace("'", "''");

			strCmd = "delete from 协同办公_公文内容 where 公文序号='" + strID + "'";
			try
			{
				dbhexie.ExecuteDeleteCommand(strCmd);
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除公文出错，出错原因为" + er.Message.ToString());
				return;
			}

			strCmd = "delete from 协同办公_公文时限 where 公文序号='" + strID + "'";
			try
			{
                dbhexie.ExecuteDeleteCommand(strCmd);
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除公文出错，出错原因为" + er.Message.ToString());
				return;
			}

			strCmd = "delete from 协同办公_公文办理 where 公文序号='" + strID + "'";
			try
			{
				dbhexie.ExecuteDeleteCommand(strCmd);
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除公文出错，出错原因为" + er.Message.ToString());
				return;
			}

			strCmd = "delete from 协同办公_工作点定义 where 公文序号='" + strID + "'";
			try
			{
				dbhexie.ExecuteDeleteCommand(strCmd);
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除公文出错，出错原因为" + er.Message.ToString());
				return;
			}

			strCmd = "delete from 协同办公_工作流定义 where 公文序号='" + strID + "'";
			try
			{
				dbhexie.ExecuteDeleteCommand(strCmd);
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除公文出错，出错原因为" + er.Message.ToString());
				return;
			}

            strCmd = "delete from 协同办公_公文排版 where 公文序号='" + strID + "'";
			try
			{
				dbhexie.ExecuteDeleteCommand(strCmd);
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"删除公文出错，出错原因为" + er.Message.ToString());
				return;
			}
		}

		#endregion

		#region 事件处理
		
		/// <summary>
		/// Order matters: the login check comes first, then the Event handoff and deletes, then
		/// toolbar setup. The toolbar refresh therefore sees Event already set to "ShowAll" after a
		/// delete.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page before any Session or
			// database work.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Event arrives once on the query string and is kept in Session, so the DealWith
			// methods can read it during the same request.
			if (Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx\"");
			}
			
			// Only the two delete events are acted on here; Search, Filter and ShowAll fall
			// through to the DealWith methods.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "WorkOutDelete":
						// The record to delete is the one stored in ViewState by an earlier
						// request, not a value from this query string. Event is then set to
						// "ShowAll" and the main list resubmitted, so the deleted row disappears.
						DeleteWorkOutRecord(this.ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_workout");
						break;

					case "EnregisterDelete":
						DeleteWorkOutRecord(this.ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
						break;
				}
			}		

			// The action value is kept in ViewState, so postbacks from toolbar clicks keep the
			// same toolbar without resending it.
			if(Request.QueryString["action"] != null && Request.QueryString["action"].ToString() != "")
			{
				this.ViewState["action"] = Request.QueryString["action"].ToString();
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx\"");
			}
			// The action values are case-sensitive and match exactly: "workout", "enregister" and
			// "transaction" are lowercase, while "Hasten" and "TurnJump" are capitalised. Any
			// other value shows no toolbar change.
			if(this.ViewState["action"] != null && this.ViewState["action"].ToString() != "")
			{
				switch (this.ViewState["action"].ToString())
				{
					case "workout":
						DealWithWorkOutOperation();
						break;

					case "enregister":
						DealWithEnregisterOperation();
						break;

					case "transaction":
						DealWithTransactionOperation();
						break;

                    case "Hasten":
                        DealWithHastenOperation();
                        break;
                    
                    case "TurnJump":
                        DealWithTurnJumpOperation();
                        break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the toolbar click handlers and Page_Load before base.OnInit
		/// runs, so they are in place for the rest of the page lifecycle.
		/// </summary>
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
			ToolbarWorkOut.ButtonClick += new System.EventHandler(this.ToolbarWorkOut_ButtonClick);
			ToolbarEnregister.ButtonClick += new System.EventHandler(this.ToolbarEnregister_ButtonClick);
			this.ToolbarTransaction.ButtonClick += new System.EventHandler(this.ToolbarTransaction_ButtonClick);
            ToolbarHasten.ButtonClick += new System.EventHandler(this.ToolbarHasten_ButtonClick);
            ToolbarTurnJump.ButtonClick += new System.EventHandler(this.ToolbarTurnJump_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		#endregion

		#region 工具栏事件
		
		#region 公文
		/// <summary>
		/// Every branch tells buttons apart by comparing sender.ToString() with "ToolbarButton - "
		/// plus the button ID. Renaming a button ID in the markup means changing these literals
		/// too.
		/// </summary>
		private void ToolbarWorkOut_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnWorkOutExit")
			{
				//退出
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnWorkOutSearch")
			{
                //搜索
				ToolbarButton tbbSearch = UIUtil.GetToolbarButtonByID(ToolbarWorkOut,"btnWorkOutSearch");
				// The caption doubles as state. "搜索" means no search is active, so the search
				// dialog opens; any other caption, normally "全部", means a search is shown, so it
				// is cleared.
				if (tbbSearch.Text == "搜索")
				{
                    JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"beonthemove_top");
				}
				else
				{
					// Resetting restores the caption and icon, sets Event to "ShowAll" and
					// resubmits the main frame so it lists every document again.
					tbbSearch.Text = "搜索";
					tbbSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_workout");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnWorkOutFilter")
			{
                //筛选
				ToolbarButton TblFilter = UIUtil.GetToolbarButtonByID(ToolbarWorkOut,"btnWorkOutFilter");
				if (TblFilter == null)
				{
					return;
				}
				// "筛选" means no filter is active; the other branch clears an active filter the
				// same way the search reset does.
				if (TblFilter.Text == "筛选")
				{
					// Hands the filter dialog three parallel strings through
					// Session["strContext"]: display labels, the column expressions in the same
					// order, and the FROM list with aliases a, b and c. The counts must match,
					// eight and eight here, so label 类别 pairs with b.类别名称.
					string[] strTmp = new string[3];
					strTmp[0] = "编号,公文标题,类别,内外,密级,紧急程度,拟制日期,办理状态";
					strTmp[1] = "a.公文序号,a.公文标题,b.类别名称,a.内外公文标志,c.密级名称,a.紧急程度,a.拟制日期,a.办理状态";
					strTmp[2] = "协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c ";
					Session["strContext"] = strTmp;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"beonthemove_top");
				}
				else
				{
					TblFilter.Text = "筛选";
					TblFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_workout");
				}
			}           
			else if(sender.ToString() == "ToolbarButton - btnWorkOutAdd")
			{	
                //新建一篇公文
				JSUtil.OpenDialog(this,"beonthemove_workout_add_dialog.htm",760,480,"parent.frames[\"frame_main\"].beonthemove_main_workout");		
			}
			else if(sender.ToString() == "ToolbarButton - btnWorkOutEdit")
			{
                //VIEW方式打开公文
				ToolbarButton tbbEdit = UIUtil.GetToolbarButtonByID(ToolbarWorkOut,"btnWorkOutEdit");
				// Session["Event"] is reused here to carry the selected 公文序号 to the dialog rather
				// than an event name.
				Session["Event"] = this.ViewState["SelectionNumber"].ToString();
				// Trim guards against padding in the caption; "修改" opens the editable add dialog,
				// and anything else opens the read-only query dialog.
				if (tbbEdit.Text.Trim() =="修改")
				{
					JSUtil.OpenDialog(this,"beonthemove_workout_add_dialog.htm",760,480,"parent.frames[\"frame_main\"].beonthemove_main_workout");
				}
				else
				{
					JSUtil.OpenDialog(this,"beonthemove_workout_query_dialog.htm",760,480,"parent.frames[\"frame_main\"].beonthemove_main_workout");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnWorkOutDelete")
			{	
                //删除一篇公文
				JSUtil.Confirm(this,"您确定删除所选择的公文吗？","parent.frames[\"frame_top\"].beonthemove_top","beonthemove_top.aspx?Event=WorkOutDelete");
			}
			else if(sender.ToString() == "ToolbarButton - btnWorkOutHelp")
			{
                //帮助
				if (System.IO.File.Exists(Server.MapPath("\\brametra") + "\\help\\Office\\document\\beonthemove.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Office/document/beonthemove.htm",250);
				}
				else
				{
					// Used only when the static help file under the mapped brametra folder is
					// missing; it then looks for a help entry by page path, and if none exists it
					// alerts that help is unavailable.
					if (DBUtil.IsHelpExists("Office/document/beonthemove.aspx") == true)
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/document/beonthemove.aspx",250);
					}
					else 
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
		}
		#endregion

		#region 登记
		/// <summary>
		/// Same dispatch as the workout handler, with the enregister button IDs and main-frame
		/// target, and no help button.
		/// </summary>
		private void ToolbarEnregister_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEnregisterExit")
			{
				//退出
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnEnregisterSearch")
			{
				ToolbarButton tbbSearch = UIUtil.GetToolbarButtonByID(ToolbarEnregister,"btnEnregisterSearch");
				if (tbbSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"beonthemove_top");
				}
				else
				{
					tbbSearch.Text = "搜索";
					tbbSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnEnregisterFilter")
			{
				ToolbarButton TblFilter = UIUtil.GetToolbarButtonByID(ToolbarEnregister,"btnEnregisterFilter");
				if (TblFilter == null)
				{
					return;
				}
				if (TblFilter.Text == "筛选")
				{
					// The enregister filter uses 公文字号 and 登记日期, eight labels against eight
					// columns, in place of the workout filter's 公文序号 and 拟制日期.
					string[] strTmp = new string[3];
					strTmp[0] = "文号,公文标题,类别,内外,密级,紧急程度,登记日期,办理状态";
					strTmp[1] = "a.公文字号,a.公文标题,b.类别名称,a.内外公文标志,c.密级名称,a.紧急程度,a.登记日期,a.办理状态";
					strTmp[2] = "协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c ";
					Session["strContext"] = strTmp;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"beonthemove_top");
				}
				else
				{
					TblFilter.Text = "筛选";
					TblFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
				}
			}           
			else if(sender.ToString() == "ToolbarButton - btnEnregisterAdd")
			{	
                //新建一篇公文
				JSUtil.OpenDialog(this,"beonthemove_enregister_add_dialog.htm",760,480,"parent.frames[\"frame_main\"].beonthemove_main_enregister");		
			}
			else if(sender.ToString() == "ToolbarButton - btnEnregisterEdit")
			{
				ToolbarButton tbbEdit = UIUtil.GetToolbarButtonByID(ToolbarEnregister,"btnEnregisterEdit");
				// As in the workout handler, Event carries the selected document number to the
				// dialog.
				Session["Event"] = this.ViewState["SelectionNumber"].ToString();
				if (tbbEdit.Text.Trim() =="修改")
				{
					JSUtil.OpenDialog(this,"beonthemove_enregister_add_dialog.htm",760,480,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
				}
				else
				{
					// The query dialog is shared with the workout toolbar; strMatter set to
					// "enregister" marks which toolbar opened it.
					Session["strMatter"] = "enregister";
					JSUtil.OpenDialog(this,"beonthemove_workout_query_dialog.htm",760,480,"parent.frames[\"frame_main\"].beonthemove_main_enregister");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnEnregisterDelete")
			{	
				// The URL passed here carries Event=EnregisterDelete. Page_Load copies that into
				// Session and calls DeleteWorkOutRecord for the selection held in ViewState; the
				// workout delete button follows the same path with WorkOutDelete.
				JSUtil.Confirm(this,"您确定删除所选择的公文吗？","parent.frames[\"frame_top\"].beonthemove_top","beonthemove_top.aspx?Event=EnregisterDelete");
			}
		}
		#endregion

		#region 办理
		/// <summary>
		/// The transaction toolbar has no add, delete or help branches; it offers edit and a
		/// surrogate dialog besides search and filter.
		/// </summary>
		private void ToolbarTransaction_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnTransactionExit")
			{
				//退出
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnTransactionSearch")
			{
				ToolbarButton tbbSearch = UIUtil.GetToolbarButtonByID(ToolbarTransaction,"btnTransactionSearch");
				if (tbbSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"beonthemove_top");
				}
				else
				{
					tbbSearch.Text = "搜索";
					tbbSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_transaction");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnTransactionFilter")
			{
				ToolbarButton TblFilter = UIUtil.GetToolbarButtonByID(ToolbarTransaction,"btnTransactionFilter");
				if (TblFilter == null)
				{
					return;
				}
				if (TblFilter.Text == "筛选")
				{
					string[] strTmp = new string[3];
					strTmp[0] = "文号,公文标题,类别,内外,密级,紧急程度,办理状态";
					// This filter joins only a and b, and uses the raw 公文类别 and 密级 columns where
					// the other toolbars join category and secrecy tables. Its seven labels line
					// up with seven columns, 办理状态 mapping to b.工作点序号.
					strTmp[1] = "a.公文字号,a.公文标题,a.公文类别,a.内外公文标志,a.密级,a.紧急程度,b.工作点序号";
					strTmp[2] = "协同办公_公文时限 a,协同办公_公文办理 b";
					Session["strContext"] = strTmp;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"beonthemove_top");
				}
				else
				{
					TblFilter.Text = "筛选";
					TblFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_transaction");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnTransactionEdit")
			{
				// Passes the selection through Session["Event"] before opening the transaction
				// dialog.
				Session["Event"] = this.ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"beonthemove_Transaction_add_dialog.htm",760,880,"parent.frames[\"frame_main\"].beonthemove_main_transaction");
			}
			else if(sender.ToString() == "ToolbarButton - btnTransactionAttorney")
			{
				// Needs no selection; the dialog opens whatever is chosen.
				JSUtil.OpenDialog(this,"beonthemove_Transaction_surrogate_dialog.htm",420,560,"parent.frames[\"frame_main\"].beonthemove_main_transaction");	
			}
		}

        #endregion

        #region 催办及跟踪
		/// <summary>
		/// Every branch except the history query passes the selection through Session["Event"]; the
		/// history query uses RecordQuery instead.
		/// </summary>
		private void ToolbarHasten_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnHastenExit")
			{
				//退出
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnHastenSearch")
			{
				ToolbarButton tbbSearch = UIUtil.GetToolbarButtonByID(ToolbarHasten,"btnHastenSearch");
				if (tbbSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"beonthemove_top");
				}
				else
				{
					tbbSearch.Text = "搜索";
					tbbSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnHastenFilter")
			{
				ToolbarButton TblFilter = UIUtil.GetToolbarButtonByID(ToolbarHasten,"btnHastenFilter");
				if (TblFilter == null)
				{
					return;
				}
				if (TblFilter.Text == "筛选")
				{
					string[] strTmp = new string[3];
					strTmp[0] = "收发,文号,公文标题,类别,紧急程度,办理状态,办理时限";
					strTmp[1] = "a.办理类别,a.公文字号,a.公文标题,c.类别名称,a.紧急程度,a.办理状态,a.公文办理时限";
					strTmp[2] = "协同办公_公文时限 a,协同办公_公文类别 c";
					Session["strContext"] = strTmp;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"beonthemove_top");
				}
				else
				{
					TblFilter.Text = "筛选";
					TblFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnHastenRecordQuery")
			{
				// RecordQuery holds the selected document number for the history dialog, leaving
				// Session["Event"] unchanged.
				Session["RecordQuery"] = this.ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"beonthemove_Hasten_historyrecord.htm",420,560,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
			}
			else if(sender.ToString() == "ToolbarButton - btnHastenInformationQuery")
			{
				Session["Event"] = this.ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"beonthemove_document_query_dialog.htm",760,880,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
			}
			else if(sender.ToString() == "ToolbarButton - btnHastenTransaction")
			{
				Session["Event"] = this.ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"beonthemove_hasten_transaction_dialog.htm",630,300,"parent.frames[\"frame_main\"].beonthemove_main_Hasten");
            }
        }

        #endregion

        #region 转办及会办管理
        /// <summary>
        /// Same search and filter toggling as the Hasten toolbar, including the same main-frame
        /// target and filter columns.
        /// </summary>
        private void ToolbarTurnJump_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnTurnJumpExit")
            {
                //退出
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnTurnJumpSearch")
            {
                ToolbarButton tbbSearch = UIUtil.GetToolbarButtonByID(ToolbarTurnJump, "btnTurnJumpSearch");
                if (tbbSearch.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "../../Quality/Purchasetask/stock_choose_search_dialog.aspx", 240, 180, "beonthemove_top");
                }
                else
                {
                    tbbSearch.Text = "搜索";
                    tbbSearch.ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_main_Hasten");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnTurnJumpFilter")
            {
                ToolbarButton TblFilter = UIUtil.GetToolbarButtonByID(ToolbarTurnJump, "btnTurnJumpFilter");
                if (TblFilter == null)
                {
                    return;
                }
                if (TblFilter.Text == "筛选")
                {
                    // Seven labels and seven columns over 协同办公_公文时限 and 协同办公_公文类别, the same as the
                    // Hasten filter, so the dialog pairs 收发 with a.办理类别.
                    string[] strTmp = new string[3];
                    strTmp[0] = "收发,文号,公文标题,类别,紧急程度,办理状态,办理时限";
                    strTmp[1] = "a.办理类别,a.公文字号,a.公文标题,c.类别名称,a.紧急程度,a.办理状态,a.公文办理时限";
                    strTmp[2] = "协同办公_公文时限 a,协同办公_公文类别 c";
                    Session["strContext"] = strTmp;
                    JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 380, 310, "beonthemove_top");
                }
                else
                {
                    TblFilter.Text = "筛选";
                    TblFilter.ImageUrl = "../../images/filter.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_main_Hasten");
                }
            }
        }
        #endregion
        #endregion

    }
}
