/*
 * Toolbar frame for the proxy page. It keeps the row selected in the main frame and enables delete
 * only while one is set. It drives the main frame through Session["Event"]: Query sets the event
 * and resubmits the main frame. Delete confirms, then reloads this page with Event=Delete, which
 * removes the assignment and sets the event to ShowAll before resubmitting the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_Transaction_surrogate_top 的摘要说明。
	/// </summary>
	public class beonthemove_Transaction_surrogate_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{//选择了主记录后取得所选记录的值
				// Kept in ViewState so the selection survives later postbacks of this form.
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"].ToString();
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Resets the form action so a later submit does not send the same SelectionNumber
				// again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top.action=\"beonthemove_Transaction_surrogate_top.aspx\"");
			}
			if (ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="")
			{//设置删除按钮的状态
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			
			if (Request.QueryString["Event"]!=null)
			{
				// Copied into the session because the main frame reads the event from there on its
				// next load.
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top.action=\"beonthemove_Transaction_surrogate_top.aspx\"");
			}

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Delete":
						// Uses the selection kept in ViewState; the delete button is enabled only
						// while it is set.
						DeleteSurrogate(ViewState["SelectionNumber"].ToString());
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_Transaction_surrogate_main");
						break;
				}
			}
		}

		private void DeleteSurrogate(string strID)
		{
			string strValue=strID;
			string SQLstring;
			// For example, "3①E001" splits into category "3" and employee "E001".
			string[] MyArray=strValue.Split(new Char[]{'①'});
			DBZenberia myObject=new DBZenberia();
			
			try
			{
				myObject.ExecuteSelectCommand("select 员工编号 from 基础信息_员工编号 where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "'","基础信息_员工编号");
				string strEmployeeID=myObject.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工编号"].ToString();

				// Both conditions on 员工编号 must hold, so a row is deleted only when the selected
				// employee is the logged-in user.
				SQLstring="delete from 协同办公_办理代理 where 公文类别='" + MyArray[0].Replace("'","''") + "' and 员工编号='" + MyArray[1].Replace("'","''") + "' and 员工编号='" + strEmployeeID.Replace("'","''") + "'";
				myObject.ExecuteDeleteCommand(SQLstring);
			}
			catch(Exception myException)
			{
				// Any failure, including an account with no employee record, is shown as an alert
				// instead of being raised.
				JSUtil.Alert(this,"删除公文出错，出错原因为"+myException.Message.ToString());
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so this depends on the button
			// ids btnExit, btnAdd, btnQuery and btnDelete.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			} 
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"beonthemove_Transaction_surrogate_add_dialog.htm",390,200,"parent.frames[\"frame_main\"].beonthemove_Transaction_surrogate_main");
			}
			if (sender.ToString()=="ToolbarButton - btnQuery")
			{
				Session["Event"]="Query";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_Transaction_surrogate_main");
			}
			if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				// If accepted, the confirmation reloads this page with Event=Delete, which
				// Page_Load handles.
				JSUtil.Confirm(this,"您确定删除所选择的指定代理人吗？","parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top","beonthemove_Transaction_surrogate_top.aspx?Event=Delete");
			}
		}
	
	}
}
