/*
 * Adds a new entry to the 协同办公_娱乐休闲 table from a dialog page. The toolbar's save button runs
 * SaveData, which validates through InspectData and refuses the entry if its menu name or file
 * name is already taken. It then inserts the row and writes a log line. On success the page hands
 * TreeMenu.aspx?action=AddMenu with the new file name back as the dialog's return value and
 * closes. The exit button closes the parent window instead, because the page runs inside the
 * Frame.aspx wrapper.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Office.SysManage.GameSetup
{
	/// <summary>
	/// AddPage 的摘要说明。
	/// </summary>
	public class AddPage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtMenuName;
		protected System.Web.UI.WebControls.TextBox txtFileName;
		protected System.Web.UI.WebControls.TextBox txtImageUrl;
		protected System.Web.UI.WebControls.TextBox txtBriefContent;
		protected System.Web.UI.WebControls.TextBox txtDetailedContent;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		protected DBZenberia f_database=new DBZenberia();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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

		#region 检查数据合法性

		/// <summary>
		/// Stops at the first empty required box, showing one alert and returning false. The file
		/// name is checked before the menu name, so a form with both empty reports only the file
		/// name.
		/// </summary>
		private bool InspectData()
		{
			if(txtFileName.Text=="")
			{
				JSUtil.Alert(this,"[文件名称]不能为空！");
				return(false);
			}
			
			if(txtMenuName.Text=="")
			{
				JSUtil.Alert(this,"[菜单名称]不能为空！");
				return(false);
			}
			return(true);
		}

		#endregion
		
		#region 保存数据

		private bool SaveData()
		{
			if(InspectData()==false) 
			{
				return(false);
			}

			string theSQLString;
			// A match on either name blocks the insert, and any nonzero return from the lookup
			// counts as a match. Single quotes are doubled inside the N'' literals, so it's
			// becomes it''s.
			theSQLString="SELECT * FROM 协同办公_娱乐休闲 WHERE (菜单名称=N'"+txtMenuName.Text.Replace("'","''")+"' OR 文件名称=N'"+txtFileName.Text.Replace("'","''")+"')";//新增加内码
			if(f_database.ExecuteSelectCommand(theSQLString,"result")!=0)
			{
				JSUtil.Alert(this,"[菜单名称]或[文件名称]已经存在！");
				return(false);
			}
			theSQLString="INSERT INTO  协同办公_娱乐休闲(菜单名称,文件名称,图标名称,内容简介,操作说明) VALUES (N'"+txtMenuName.Text.Replace("'","''")+"',N'"+
				txtFileName.Text.Replace("'","''")+"',N'"+
				txtImageUrl.Text.Replace("'","''")+"',N'"+
				txtBriefContent.Text.Replace("'","''")+"',N'"+
				txtDetailedContent.Text.Replace("'","''")+"')";
			try
			{
				f_database.ExecuteInsertCommand(theSQLString);
				// The log reads the user id from Session. An exception here lands in the same
				// catch as an insert failure, although by then the row has already been written.
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,string.Format("增加[协同办公_娱乐休闲]，菜单名称='{0}'",txtMenuName.Text));
			}
			catch(Exception exp1)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n"+exp1.Message);
				return(false);
			}
			return(true);
		}

		#endregion

		#region 处理工具栏事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton ToolbarBtnEx;
			ToolbarBtnEx=(Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			// Buttons are told apart by their displayed caption, so a caption changed in the
			// markup must be changed in these case labels too.
			switch(ToolbarBtnEx.Text)
			{
					case "保存":
						if(SaveData()==false)
						{
							return;
						}
						// The opener uses this URL to add the new node; TreeMenu handles
						// action=AddMenu by reading FileName and looking the entry up again.
						JSUtil.ExecuteBlock(this,"window.returnValue='TreeMenu.aspx?action=AddMenu&FileName="+txtFileName.Text+"'");//新增加内码
						JSUtil.CloseWindow(this);
						break;																	  
					case "退出":
						JSUtil.CloseParent(this);
						break;
			}
		}
		#endregion
	}
}
