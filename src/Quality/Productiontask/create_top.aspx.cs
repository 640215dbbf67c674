/*
 * Runs the browse toolbar for the header and detail tables with 业务编号 'OBS', and coordinates the
 * left list frame and the two main frames. Only one of three toolbars is shown at a time: Toolbar1
 * while browsing, ToolbarAdd while adding and ToolbarEdit while editing. The selected document
 * number comes in through the SelectionNumber query value and is kept in ViewState. Commands come
 * through the "Event" query value or Session "Event". To drive another frame, a handler sets
 * Session "Event" and submits that frame's form. Edit and delete first check that the header
 * status is still 'OP'. A delete goes through a confirm prompt that reloads this page with
 * Event=Delete, and Page_Load then performs it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// Summary description for create_top.
	/// </summary>
	public class create_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;

		/// <summary>
		/// Browse toolbar. ToolbarAdd or ToolbarEdit replaces it while a document is being added or
		/// edited.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if((Request.QueryString["SelectionNumber"]!=null)
				&&(Request.QueryString["SelectionNumber"].ToString()!=""))
			{
				
				// Any new selection, including the `{*null*}` marker, returns the page to browse
				// mode.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;
				
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}

				// Resets the form action so later postbacks do not carry this SelectionNumber
				// again.
				JSUtil.ExecuteBlock(this,
				"parent.frames[\"frame_top\"].create_top.action=\"create_top.aspx\"");
	
			}

			// Edit ("修改") and delete ("删除") stay disabled until a document number is held.
			if ((ViewState["SelectionNumber"]!=null)
				&&(ViewState["SelectionNumber"].ToString()!=""))
			{
				//没有数据不能出修改和删除。
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			// Brings commands that arrive in the URL into Session, for example
			// "create_top.aspx?Event=Delete" from the delete confirmation. The switch below then
			// handles them like Session-set events. The action reset stops the command from
			// repeating on the next postback.
			if (Request.QueryString["Event"]!=null)
			{	
				Session["Event"]=Request.QueryString["Event"];
				
				JSUtil.ExecuteBlock(this,
					"parent.frames[\"frame_top\"].create_top.action=\"create_top.aspx\"");
			}

			if (Session["Event"]!=null)
			{
				ToolbarButton btn;

				switch (Session["Event"].ToString())
				{
					// "Search" and "Filter" are not cleared here. The button caption changes to
					// "全部" so the next click on it returns to the full list.
					case "Search":
						btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btn.Text="全部";	
						btn.ImageUrl="../../images/all.png";
			
						JSUtil.SubmitForm(
							this,"parent.frames[\"frame_left\"].create_left");
						break;

					case "Filter":
						btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
						break;
					// The save handlers bring back Toolbar1 before the save runs. These events
					// show the add or edit toolbar again, and are cleared at once so they act only
					// once.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
					case "Delete":
						// Needs a stored selection. That holds on this path because delete is
						// enabled and confirmed only while SelectionNumber is set.
						Delete(ViewState["SelectionNumber"].ToString());
						// After the delete, "ShowAll" is left in Session and the left frame is
						// submitted so it reloads the full list.
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
						break;
					default:
						break;
				}

			}

		
		}

		/// <summary>
		/// Deletes the detail rows first and then the header, in one batch split by a newline. Both
		/// go only while the header's status is 'OP'.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia mydb=new DBZenberia();
			string strSql;

			// Both statements go in one batch. The detail rows are deleted first because their
			// EXISTS test needs the header row still present with status 'OP'. Reversing the order
			// would leave the details in place. Quotes are doubled, so "A'1" becomes 'A''1'.
			strSql=
				"Delete from 仓储库存_业务子表 where  业务编号='OBS' and  单据编号='"
				+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"'"
				+ " and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='OBS' and  单据编号='"
				+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"')"
				+"\n"   //关键字"\n"解释为下一行
				+ "Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='OBS' and  单据编号='"
				+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"'"
				;

			try
			{
				mydb.ExecuteDeleteCommand(strSql);
			}
			catch(Exception ee)
			{
				// A failure is shown as a browser alert and not rethrown. Page_Load still sets
				// "ShowAll" and refreshes the left frame afterwards.
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表中记录出错， \n 出错原因为："+ee.Message.ToString());				
			}

		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Dispatches on the sender's string form "ToolbarButton - id". The add, edit, delete and
		/// help branches run only for their own button ids.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btn;
				btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");

				// The caption holds the toggle state, as it does for btnFilter below. The default
				// caption opens a dialog whose target is this frame's form. Any other caption
				// restores the default and sends "ShowAll" to the left frame.
				if (btn.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"parent.frames[\"frame_top\"].create_top");
				}
				else
				{
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";

					Session["Event"]= "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");	
				}

			
			}

			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btn;
				btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");

				if (btn.Text=="筛选")
				{
					JSUtil.OpenDialog(
						this,
						"create_filter_dialog.aspx",
						385,
						320,
					"parent.frames[\"frame_top\"].create_top");

				}
				else
				{	
					btn.Text="筛选";
					btn.ImageUrl="../../images/search.png";

					Session["Event"]= "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");	
				}
	

			}
						
			// Switches to the add toolbar and loads the blank add pages into both main frames.
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downAdd.aspx\"");

				return;
			}


			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// The header is re-read right before editing. If no row has status 'OP' for this
				// number, the edit toolbar is not shown and an alert stops the action.
				string strSql="Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='OBS' and  单据编号='"
					+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				DBZenberia mydb=new DBZenberia();
				if (mydb.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topEdit.aspx?strNumber="
						+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downEdit.aspx?strNumber="
						+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				}	
			}

			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				
				string strSql="Select 状态 from   仓储库存_业务主表";

				strSql=strSql
					+" WHERE  状态='OP'  and  单据编号='"
					+ ViewState["SelectionNumber"].ToString().Replace("'","''")+"'";
				strSql=strSql
					+" and ( 业务编号 = 'OBS' )";
								

				DBZenberia mydb=new DBZenberia();
				if (mydb.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
				{
					// Runs the same 'OP' check as edit. Nothing is deleted here. Confirming posts
					// this frame to "create_top.aspx?Event=Delete", and Page_Load then calls
					// Delete.
					JSUtil.Confirm(
						this,
						"你确定删除此单号吗？",
						"parent.frames[\"frame_top\"].create_top",
						"create_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this, "此单号已入库或不存在，此操作被终止！");
				}	
				
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				//为了模块通用所以不得不采用这种方式来处理帮助
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Productiontask\\create.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Quality/Productiontask/create.htm",250);
				}
				else
				{
					if ( DBUtil.IsHelpExists("Quality/Productiontask/create.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Productiontask/create.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				// Cancel reloads the read-only show pages for the held number, or opens them
				// without a number when nothing is selected.
				if (ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx?strNumber="
						+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx?strNumber="
						+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx\"");
				}

			}
			if(sender.ToString()=="ToolbarButton - btnEditDelRow")
			{
				// Row edits happen in the lower edit frame. The command goes there through Session
				// "Event" and a form submit.
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].create_main_downEdit");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnEditAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].create_main_downEdit");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
					
				// Toolbar1 comes back before the save runs. If the save does not complete,
				// "EditSaveMiss" puts the edit toolbar back.
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				Session["Event"]="EditSave";		
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].create_main_topEdit");
				
				return;
			}
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				// Does the same as the edit cancel above: back to browse mode and the show pages.
				if (ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx?strNumber="
						+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx?strNumber="
						+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx\"");
				}

			}

			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].create_main_downAdd");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].create_main_downAdd");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
					
				// Same order as the edit save. The upper add frame handles "AddSave", and
				// "AddSaveMiss" puts the add toolbar back.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				Session["Event"]="AddSave";
			
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].create_main_topAdd");
				
				return;
			}
		}

	}
}
