/*
 * Runs the toolbar frame that coordinates the editrole frames. Apart from the delete, it runs no
 * row changes itself; it writes a command into Session["Event"] and resubmits frame_main_T,
 * frame_main_B, frame_left or itself so those pages act on it. Toolbar1 is the browse bar and
 * Toolbar2 the edit bar, and the handlers swap their visibility. ViewState["senderNum"] keeps the
 * order number and line from the strNumber query string. ViewState["btn_Event"] set to "bg_edit"
 * marks editing an existing record rather than adding one.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_top 的摘要说明。
	/// </summary>
	public class editrole_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
			}
			// The literal "null" means there is nothing to take. After the number is stored, the
			// frame's action is pointed at strNumber=null so later postbacks don't read it again.
			// For example, strNumber=A1,3 gives senderNum {"A1","3"}.
			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="null")
			{
				String[] senderNum= Request.QueryString["strNumber"].Split(',');
				this.ViewState["senderNum"]=senderNum;
				ViewState.Add("Edit","true");
				JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].action=\"editrole_top.aspx?strNumber=null\"");
			}
			if(Session["strData"]!=null)
			{
				string strTj=null;
				for(int i=0;i<((string[])Session["strData"]).Length;i++)
				{
					// strTj starts null and C# concatenation treats null as empty, so {"a","b"}
					// becomes "a,b," with a trailing comma.
					strTj=strTj+((string[])Session["strData"])[i]+",";
				}
				JSUtil.ExecuteBlock(this,"parent.frames['frame_left'].location='editrole_left.aspx?TJ="+strTj+"'");
				Session.Remove("strData");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//点击退出
			if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				ViewState.Remove("Edit");
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnChoose1")
			{
				JSUtil.OpenDialog(this,"editrole_choose_dialog.aspx",370,260,"parent.frames['frame_top'].editrole_top");

			}
			//删除
			if(sender.ToString()=="ToolbarButton - btnDelete" && this.ViewState["senderNum"]!=null && this.ViewState["senderNum"].ToString()!="")
			{
				// Deletes every 生产控制_任务工序 row for order senderNum[0] and line senderNum[1]. A
				// strNumber without a comma leaves one element, and indexing [1] then throws
				// IndexOutOfRangeException. senderNum is removed afterwards, so a second click
				// deletes nothing until a new number arrives.
				SqlCommand sqlCommand1=new SqlCommand();
				sqlCommand1.Connection=sqlConnection1;
				sqlCommand1.CommandText=" DELETE FROM 生产控制_任务工序 WHERE 生产订单号 = @OrderNumber AND 生产订单行号 =@OrderLine";
				sqlCommand1.Parameters.Add(new SqlParameter("@OrderNumber",((string[])this.ViewState["senderNum"])[0]));
				sqlCommand1.Parameters.Add(new SqlParameter("@OrderLine",((string[])this.ViewState["senderNum"])[1]));
				sqlConnection1.Open();
				sqlCommand1.ExecuteNonQuery();
				sqlConnection1.Close();
				this.ViewState.Remove("senderNum");
				JSUtil.SubmitForm(this,"parent.frames['frame_left'].editrole_left");
			}
			if(sender.ToString()=="ToolbarButton - btnEdit1")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Session.Remove("Event");
				Session.Add("Event","bg_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
				// Marks edit mode for the Toolbar2 handlers, which route Add row, Cut row and Exit
				// by this value.
				this.ViewState.Add("btn_Event","bg_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_top'].editrole_top");
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Session.Remove("Event");
				Session.Add("Event","bg_Add");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].editrole_main_T");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under help\Production\Working is tried first, then
				// CommonPage/Help.aspx if DBUtil reports one; if neither exists, a stored message
				// is shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\Production"+@"\Working\editrole"+".htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/Production"+@"\Working/editrole"+".htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Production\\Working/editrole"+".aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName="+"Production\\Working/editrole"+".aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(0x578));
						return;
					}
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			//点击退出
			if(sender.ToString()=="ToolbarButton - btnExit2")
			{
				// Leaving an edit sends "Recover" to frame_main_B only, while leaving an add sends
				// "btnExit2" to both frame_main_T and frame_main_B. Either way the browse bar
				// comes back.
				if(this.ViewState["btn_Event"]!=null && this.ViewState["btn_Event"].ToString()=="bg_edit")
				{
					this.ViewState.Remove("btn_Event");
					Session.Remove("Event");
					Session.Add("Event","Recover");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
					JSUtil.SubmitForm(this,"parent.frames['frame_top'].editrole_top");
					Toolbar1.Visible=true;
					Toolbar2.Visible=false;//按钮条不可见
				}
				else
				{
					Session.Remove("Event");
					Session.Add("Event","btnExit2");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].editrole_main_T");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
					Toolbar1.Visible=true;
					Toolbar2.Visible=false;//按钮条不可见
				}
				return;
			}

			//点击增加行
			if(sender.ToString()=="ToolbarButton - btnAddrow")
			{
				// In edit mode a new row goes to frame_main_B. Otherwise frame_main_T gets
				// "end_Add" and btn_Event becomes "bg_edit", so the next Add row click takes the
				// first path.
				if(this.ViewState["btn_Event"]!=null && this.ViewState["btn_Event"].ToString()=="bg_edit")
				{
					Session.Remove("Event");
					Session.Add("Event","btnAddrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
				}
				else
				{
					Session.Remove("Event");
					Session.Add("Event","end_Add");
					this.ViewState["btn_Event"]="bg_edit";
					JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].editrole_main_T");
				}
				return;
			}

			//点击剪切行
			if(sender.ToString()=="ToolbarButton - btnCutrow")
			{
				// Cutting a row is passed on only in edit mode; during an add the click does
				// nothing.
				if(this.ViewState["btn_Event"]!=null && this.ViewState["btn_Event"].ToString()=="bg_edit")
				{
					Session.Remove("Event");
					Session.Add("Event","btnCutrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
				}
				return;
			}

			//点击保存
			if(sender.ToString()=="ToolbarButton - btnSave2")
			{
				// Save sends "end_edit" to frame_main_B and clears btn_Event, whichever mode was
				// active.
				Session.Remove("Event");
				Session.Add("Event","end_edit");
				this.ViewState.Remove("btn_Event");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;//按钮条不可见
			}
		}
	}
}
