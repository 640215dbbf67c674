/*
 * Shows and edits one 协同办公_娱乐休闲 row in the main frame, driven by query parameters rather than its
 * own buttons. A link from the tree supplies sFileName, which loads the row through GameData into
 * disabled text boxes. The top toolbar then resubmits this page's form with action=Edit, Save or
 * Disable. These unlock the boxes, write the UPDATE keyed on the file name, or lock the boxes
 * again. After a successful save, the top and left frames are reloaded so they reflect the new
 * values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.Office.GameWindow;

namespace brametra.Office.SysManage.GameSetup
{
	/// <summary>
	/// Main 的摘要说明。
	/// </summary>
	public class Main : System.Web.UI.Page
	{
		protected GameData f_data=new GameData();
		protected DBZenberia f_database=new DBZenberia();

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

		#region 代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				DisableAllTxt();//禁止文本框
			}

			// The save and cancel submits from ToolBox carry only an action parameter. This block
			// is therefore skipped for them, and SaveData writes the posted box values.
			if(Request["sFileName"]!=null)
			{
				//初始化
				txtFileName.Text=Request["sFileName"].ToString();//附值
				GetOriginalInfoForEdit();
				DisableAllTxt();
			}

			if(Request["action"]!=null)
			{
				switch(Request["action"].ToString())
				{
					case "Edit":
						EnableAllTxt();
						break;
					case "Disable":
						DisableAllTxt();
						break;
					case "Save":
						if(SaveData())
						{
							JSUtil.ExecuteStartup(this,"parent.frames['frame_top'].location='ToolBox.aspx';\n parent.frames['frame_left'].location='TreeMenu.aspx';");//更新图标颜色
							DisableAllTxt();//禁止文本框
						}
						break;
				}
			}

			// Resets the form target to plain Main.aspx, so a later submit does not repeat the
			// previous action parameter.
			JSUtil.ExecuteBlock(this,"Main.action='Main.aspx'");
		}	
		
		#region 保存数据

		/// <summary>
		/// Only the menu name is required here. The file name is not updated and serves as the
		/// WHERE key, so an unknown file name updates no rows.
		/// </summary>
		private bool SaveData()
		{
			if(this.txtMenuName.Text=="")
			{
				JSUtil.Alert(this,"[菜单名称]不能为空！");
				return(false);
			}
			string theSQLString;
			theSQLString="UPDATE 协同办公_娱乐休闲  SET 菜单名称=N'"+txtMenuName.Text.Replace("'","''")+"',图标名称=N'"+txtImageUrl.Text.Replace("'","''")+
				"',内容简介=N'"+txtBriefContent.Text.Replace("'","''")+
				"',操作说明=N'"+txtDetailedContent.Text.Replace("'","''")+
				"' WHERE 文件名称=N'"+txtFileName.Text.Replace("'","''")+"'";
			try
			{
				f_database.ExecuteModifyCommand(theSQLString);
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,string.Format("修改[协同办公_娱乐休闲]，菜单名称='{0}'",txtMenuName.Text));
				return(true);
			}
			catch(Exception exp1)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n"+exp1.Message);
				return(false);
			}
		}

		#endregion

		#region 获取初始信息以便修改
		private void GetOriginalInfoForEdit()
		{
			string strMenuName;
			string strBriefContent,strMessage,strImageUrl;
			f_data.GetGameInfoSingle(txtFileName.Text,out strMenuName,out strBriefContent,out strMessage,out strImageUrl);
			txtMenuName.Text=strMenuName;
			txtImageUrl.Text=strImageUrl;
			txtBriefContent.Text=strBriefContent;
			txtDetailedContent.Text=strMessage;
		}
		#endregion

		#region 禁止文本框
		/// <summary>
		/// txtFileName is left out of both this method and EnableAllTxt, so this page never changes
		/// its enabled state.
		/// </summary>
		private void DisableAllTxt()
		{
			txtMenuName.Enabled=false;
			txtImageUrl.Enabled=false;
			txtBriefContent.Enabled=false;
			txtDetailedContent.Enabled=false;
		}
		#endregion
		#region 开启文本框
		private void EnableAllTxt()
		{
			txtMenuName.Enabled=true;
			txtImageUrl.Enabled=true;
			txtBriefContent.Enabled=true;
			txtDetailedContent.Enabled=true;
		}
		#endregion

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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
