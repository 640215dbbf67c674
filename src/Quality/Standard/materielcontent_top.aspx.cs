/*
 * Drives the toolbar frame for material inspection settings. The selected material number arrives
 * as SelectionNumber in the query string and is kept in ViewState, where it enables Edit and
 * Delete and supplies the number every button uses. Events come through the Event query value or
 * Session["Event"]: "EditSaveMiss" shows the edit toolbar, and "Delete" removes records and passes
 * "Query" to the left frame. The buttons open dialogs, load main-frame pages or submit the edit
 * form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// materielcontent_top 的摘要说明。
	/// </summary>
	public class materielcontent_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			// The value "{*null*}" means the selection was cleared and is stored as null. The form
			// action is reset to the bare URL so later postbacks do not carry the number again.
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
					ViewState["SelectionNumber"]=null;

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].materielcontent_top.action=\"materielcontent_top.aspx\"");
			}


			if((ViewState["SelectionNumber"]!=null)&&(ViewState["SelectionNumber"].ToString()!=""))
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}



			// The action is reset for the same reason, so a later postback does not repeat the
			// event, such as a second delete.
			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].materielcontent_top.action=\"materielcontent_top.aspx\"");
			}
			


			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{

					case "EditSaveMiss":
					{
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;



						break;
					}
					case "Delete":
					{
						// Uses the selection kept in ViewState, then sets "Query" and submits the
						// left frame's form so that frame's next load sees it.
						Delete(ViewState["SelectionNumber"].ToString());


						Session["Event"]="Query";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].materielcontent_left");




						break;
					}
				}
			}
			
			


		}

		//'''''''Delete''''''''''''''''''''''''''''''

		private void Delete(string strID)
		{

			

			DBZenberia db=new DBZenberia();

			// Removes every inspection record of the number, with quotes doubled. A failure is
			// shown as an alert instead of being thrown, and a number with no records deletes
			// nothing without any message.
			string strSql=string.Format("Delete from 质量检验_物料检验 where  物料编号='{0}'",strID.Replace("'","''"));

			try
			{

				db.ExecuteDeleteCommand(strSql);

			}
			catch(System.Exception e)
			{
				JSUtil.Alert(this,"删除物料检验资料出错，出错原因为：" + e.Message.ToString());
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);
			else if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"materielcontent_QueryWindow.aspx",300,220,"parent.frames[\"frame_left\"].materielcontent_left");
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The base record must still exist before confirmation is asked. The confirmation
				// targets this frame with Event=Delete, which Page_Load handles.
				string strSql="SELECT 物料档案_基本档案.物料编号  "+
					" FROM  物料档案_基本档案 " +
					" where 物料编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'";

				DBZenberia db=new DBZenberia();
				int count_iRows = db.ExecuteSelectCommand(strSql,"物料档案_基本档案");

				if(count_iRows>0)
				{
					JSUtil.Confirm(this,"你确定删除此物料检验资料吗？","parent.frames[\"frame_top\"].materielcontent_top","materielcontent_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this,"无任何可供删除的资料！");
				}

			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{

				// Swaps to the edit toolbar only if the base record still exists, and passes the
				// number URL-encoded to the edit page.
				string strSql = "Select 物料编号 from 物料档案_基本档案 where 物料编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") + "'" ;
				DBZenberia db=new DBZenberia();
				int count_iRows = db.ExecuteSelectCommand(strSql,"物料档案_基本档案");

				if(count_iRows>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;

					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"materielcontent_mainEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.Alert(this,"此物料检验资料不存在，操作被终止！");
				}

				
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static file under the help folder, then through
				// DBUtil.IsHelpExists, otherwise an alert is shown.
				if( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Quality\\Standard\\materielcontent.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Quality/Standard/materielcontent.htm",250);
				}
				else if(DBUtil.IsHelpExists("Quality/Standard/materielcontent.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Standard/materielcontent.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}

			}
		}



		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Cancel restores the normal toolbar and reloads the show page for the kept selection,
			// or the bare page when none is kept.
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
				{
					Toolbar1.Visible=true;
					ToolbarEdit.Visible=false;

					if(ViewState["SelectionNumber"]!=null)
					{
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"materielcontent_mainShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					}
					else
					{
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"materielcontent_mainShow.aspx\"");
					}
				}
			else if(sender.ToString()=="ToolbarButton - btnEditSave")
				{
					Toolbar1.Visible=true;
					ToolbarEdit.Visible=false;

					// The save itself is left to the edit page's form. An "EditSaveMiss" event
					// that later reaches this frame swaps the toolbars back.
					Session["Event"]="EditSave";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].materielcontent_mainEdit");
				}


		}
	}
}
