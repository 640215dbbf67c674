/*
 * Dialog page that creates one file record in a folder, optionally with an uploaded attachment.
 * The folder number arrives as FolderNO in the query string and is kept in view state for the
 * insert. On 确定 the inputs are checked. Then either HandlerAttachSave stores the upload and
 * inserts the row with its attachment fields, or a row without an attachment is inserted. Both
 * paths end with SetReturnValue, which hands File_main.aspx?FolderNO=n back to the opener and
 * closes the dialog.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using brametra;

namespace brametra.Office.assistant.File
{
	public class NewFilePage : System.Web.UI.Page
	{

		#region 类级方法和变量
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtFileName;
		protected System.Web.UI.WebControls.TextBox txtFileContent;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected DBZenberia f_database = new DBZenberia();
		protected FileData f_tt = new FileData();
		protected System.Web.UI.WebControls.TextBox txtAttachBrief;
		protected System.Web.UI.HtmlControls.HtmlInputFile inputAttach;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox LabelTip;
		protected System.Web.UI.WebControls.Label LbeAttach;
		protected System.Web.UI.WebControls.TextBox attachFlag;
		protected System.Web.UI.WebControls.TextBox txtProgressTip;
		protected string f_filename;		
		#endregion

		#region 页面初始化和载入页面过程

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				f_toolbar.Attributes.Add("onclick","f_toolbarclick()");
				ViewState["FolderNO"] = null;
			}
			
			if(Request["FolderNO"] != null)
			{
				// This overwrites the cleared value whenever the query string carries a folder,
				// postbacks included.
				ViewState["FolderNO"] = Request["FolderNO"];
			}
			JSUtil.ExecuteBlock(this,"NewFilePage.action='NewFilePage.aspx'");
		}
		
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    

			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 检验输入数据是否有误
		private bool InspectData()
		{
			// Name and content are both required; only empty text is rejected, so whitespace
			// passes.
			if(txtFileName.Text == "")
			{
				JSUtil.Alert(this,"'文件名称'不能为空！");
				return false;
			}
			if(txtFileContent.Text == "")
			{
				JSUtil.Alert(this,"'文件内容'不能为空！");
				return false;
			}
			return true;
		}

		#endregion
		#region 处理上传文件
		private void HandlerAttachSave()
		{
			System.Guid guid = System.Guid.NewGuid();
			// The attachment number is a fresh GUID with its dashes turned into underscores. It
			// names the storage directory and is saved in 附件编号, and the delete code rebuilds the
			// same path from it.
			string guidPath = guid.ToString().Replace("-","_");
			string strFolder = Server.MapPath(Request.ApplicationPath)+"/Office/AttachFolder/" + guidPath;
			System.IO.Directory.CreateDirectory(strFolder);
			f_filename = System.IO.Path.GetFileName(inputAttach.PostedFile.FileName);
			f_filename = f_filename.Trim();
			string[] sName = f_filename.Split(' ');
			string strAttachName = "";
			// Spaces become underscores: 'my report.doc' splits into 'my' and 'report.doc', joins
			// to '_my_report.doc', and dropping the first character gives 'my_report.doc'. Two
			// spaces in a row give two underscores.
			for(int i = 0;i < sName.Length;i++)
			{
				strAttachName = strAttachName + "_" + sName[i];
			}
			f_filename = strAttachName.Remove(0,1);
			inputAttach.PostedFile.SaveAs(strFolder + "/" + f_filename);
			string sql = "INSERT INTO  协同办公_文件内容(文件名称,内容,分类编号,时间,附件编号,附件名称, 附件说明) VALUES (N'{0}',N'{1}',{2},'{3}',N'{4}',N'{5}',N'{6}')";
			string commandText = string.Format(sql,txtFileName.Text.Replace("'","''"),txtFileContent.Text.Replace("'","''"),int.Parse(ViewState["FolderNO"].ToString()),System.DateTime.Now,guidPath,f_filename.Replace("'","''"),txtAttachBrief.Text.Replace("'","''"));
			f_database.ExecuteInsertCommand(commandText);
		}
		#endregion

		#region 判断上传附件是否超出限制
		private bool IspectAttachData()
		{
			// Files that UIUtil treats as runnable on the server are refused before the size is
			// checked.
			if(UIUtil.IsServerRunFile(inputAttach.PostedFile.FileName))
			{
				JSUtil.Alert(this,"系统不允许上传此类型的文件！");
				return false;
			}
			int inputAttachLength = inputAttach.PostedFile.ContentLength;
			// Both sides are byte counts: ContentLength is compared with the FileUploadMaxLength
			// app setting.
			int iFileUploadMaxLength = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if(inputAttachLength > iFileUploadMaxLength)
			{
				JSUtil.Alert(this,string.Format("您上传的文件大小是{0}M，已经超过最大上传容量100M。系统不允许上传此文件！\n如果您的文件没有经过压缩，建议您先压缩一下再上传。",(inputAttachLength/1047576)));
				return false;
			}
			return true;
		}
		#endregion

		#region 处理工具栏行为
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			
			ToolbarButton itemclicked = (ToolbarButton)sender;
			switch(itemclicked.Text)
			{
				
				case "确定":
					
					if(!InspectData())//判断输入是否合乎要求
					{
						return;
					}
					
					// An empty file name means no file was chosen, which selects the insert
					// without the attachment columns.
					if(inputAttach.PostedFile.FileName != null && inputAttach.PostedFile.FileName != "")
					{
						if(!IspectAttachData()) //判断上传附件是否超出限制
						{
							return;
						}
						HandlerAttachSave();//处理本地附件存储，以及数据库操作
						f_tt.SetReturnValue(this,string.Format("File_main.aspx?FolderNO={0}",int.Parse(ViewState["FolderNO"].ToString())));
					}
					else
					{
						string sql = "INSERT INTO  协同办公_文件内容(文件名称,内容,分类编号,时间) VALUES (N'{0}',N'{1}',{2},'{3}')";
						string commandText = string.Format(sql,txtFileName.Text.Replace("'","''"),txtFileContent.Text.Replace("'","''"),int.Parse(ViewState["FolderNO"].ToString()),System.DateTime.Now);
						f_database.ExecuteInsertCommand(commandText);
						f_tt.SetReturnValue(this,string.Format("File_main.aspx?FolderNO={0}",int.Parse(ViewState["FolderNO"].ToString())));
					}
					break;
				
				case "取消":
					JSUtil.CloseWindow(this);
					break;
				
				case "附件":
					// Only runs the client script ClientAttachHandler; no server work happens for
					// this button.
					JSUtil.ExecuteStartup(this,"ClientAttachHandler()");
					break;
			}
		}
		#endregion
	}
}
