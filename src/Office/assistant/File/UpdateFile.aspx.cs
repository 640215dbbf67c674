/*
 * Backs an edit dialog for one stored file record. The first request loads the record named by the
 * FileNO query value into the form, and ViewState keeps that number across postbacks. On confirm,
 * the text fields are checked first. If a file was picked, its size and type are checked, its row
 * is updated and it is stored under an attachment folder; otherwise only the text columns change.
 * The dialog then returns the listing page for the record's catalog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant.File
{
	public class UpdateFile : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtFileName;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtFileContent;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected System.Web.UI.WebControls.Label LbeAttach;
		protected System.Web.UI.WebControls.TextBox txtAttachBrief;
		protected System.Web.UI.WebControls.Label AttachLink;
		protected System.Web.UI.HtmlControls.HtmlInputFile inputAttach;
		protected System.Web.UI.WebControls.Label LbeAttachBrief;
		protected System.Web.UI.WebControls.Label LbeUpdateAttach;


		/// <summary>
		/// Both helpers are created fresh for each request, so no database or data state carries
		/// between postbacks.
		/// </summary>
		protected DBZenberia f_database = new DBZenberia();
		protected FileData f_data = new FileData();	
		protected string f_filename;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				f_toolbar.Attributes.Add("onclick","f_toolbarclick()");

				ViewState["FileNO"] = null;
			}
			
			// Because the form posts back to the bare page URL, FileNO is absent on postbacks, so
			// this reload runs only on entry and cannot overwrite the user's edits before the
			// toolbar handler reads them.
			if (Request["FileNO"] != null)
			{
				ViewState["FileNO"] = Request["FileNO"];
				FillOriginalInfo(int.Parse(Request["FileNO"]));
			}
			
			JSUtil.ExecuteBlock(this,"UpdateFile.action='UpdateFile.aspx'");

		}

		/// <summary>
		/// Returns false after raising a client alert on the first empty field, so only one message
		/// shows per attempt.
		/// </summary>
		private bool InspectData()
		{	
			if (txtFileName.Text == "")
			{
				JSUtil.Alert(this,"'文件名称'不能为空！");
				return false;
			}
			if (txtFileContent.Text == "")
			{
				JSUtil.Alert(this,"'文件内容'不能为空！");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Must run after IspectAttachData, and it needs ViewState["FileNO"] set. The database row
		/// is updated before the folder is created and the upload is written there.
		/// </summary>
		private void HandlerAttachSave()
		{
			//定义文件新路径变量,与数据表中附件编号一致
			string atfolder = "";
			string atrealpath = "";
			// 查询语句
			string UpdateString = "";
			//获取上传文件名称（只取系统纯名）
			string inputFileName = System.IO.Path.GetFileName(inputAttach.PostedFile.FileName);
			//去除文件名首尾空格
			inputFileName = inputFileName.Trim();

			//处理文件名之间有空格的情况
			string[] a=inputFileName.Split(' ');
			string fsname = "";
			// Joins the space-split pieces with underscores, e.g. "my report.doc" gives
			// "_my_report.doc", and the Remove below drops the leading underscore to leave
			// "my_report.doc".
			for (int i=0;i<a.Length;i++)
			{
				fsname = fsname + "_" + a[i];
			}
			inputFileName = fsname.Remove(0,1);

			//判断是否附件已存在
			if (f_data.GetAttachNO( int.Parse(ViewState["FileNO"].ToString())) != null)
			{
				// An existing attachment keeps its folder name. The old folder and everything in
				// it are deleted so that only the new upload remains, and the row is found by that
				// attachment number.
				atfolder = f_data.GetAttachNO( int.Parse(ViewState["FileNO"].ToString()));  //获取附件编号赋给atfolder
				System.IO.Directory.Delete(Server.MapPath(Request.ApplicationPath) + "/Office/AttachFolder/"+ atfolder + "/", true);  //清空版本文件

				UpdateString = String.Format("UPDATE 协同办公_文件内容 SET 文件名称=N'{0}',内容=N'{1}',附件名称=N'{2}', 附件说明=N'{3}' WHERE 附件编号=N'{4}'",txtFileName.Text.Replace("'","''"),txtFileContent.Text.Replace("'","''"),inputFileName.Replace("'","''"),txtAttachBrief.Text.Replace("'","''"),atfolder.Replace("'","''"));
			}
			else
			{
				// 生成附件新的编号
				atfolder = System.Guid.NewGuid().ToString().Replace("-","_");

				// A new attachment gets a GUID with underscores in place of dashes as its folder
				// name, and that value is written into the row found by file number.
				UpdateString = String.Format("UPDATE 协同办公_文件内容 SET 文件名称=N'{0}',内容=N'{1}',附件名称=N'{2}', 附件说明=N'{3}',附件编号=N'{4}' WHERE 文件编号={5}",txtFileName.Text.Replace("'","''"),txtFileContent.Text.Replace("'","''"),inputFileName.Replace("'","''"),txtAttachBrief.Text.Replace("'","''"),atfolder,int.Parse(ViewState["FileNO"].ToString()));//变更当前版本数据信息
			}

			f_database.ExecuteModifyCommand(UpdateString);

			// 创建文件存储空间
			atrealpath = Server.MapPath(Request.ApplicationPath) + "/Office/AttachFolder/" + atfolder;
			System.IO.Directory.CreateDirectory(atrealpath);
			// 上传文件
			inputAttach.PostedFile.SaveAs(atrealpath + "/" + inputFileName);
		}

		private bool IspectAttachData()
		{
			// ContentLength is in bytes, so the configured limit is compared as a byte count. If
			// the FileUploadMaxLength setting is missing or not an integer, the parse throws.
			int AttachLength = inputAttach.PostedFile.ContentLength;  //获取上传文件大小
			int MaxLength = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());	//读取配置中文件大小 
			if (AttachLength > MaxLength) 
			{
				JSUtil.Alert(this,"您上传的文件太大，已经超过1G。系统不允许上传此文件！");
				return false;
			}

			if (UIUtil.IsServerRunFile(inputAttach.PostedFile.FileName))
			{
				JSUtil.Alert(this,"系统不允许上传此类型的文件！");
				return false;
			}

			return true;
		}


		/// <summary>
		/// Reads only the first row, so a FileNO with no matching record throws here.
		/// </summary>
		private void FillOriginalInfo(int FileNO)
		{
			DataTable aftable = f_data.GetFileInfoAll(FileNO);

			txtFileName.Text = aftable.Rows[0]["文件名称"].ToString();
			txtFileContent.Text = aftable.Rows[0]["内容"].ToString();
			// 处理当前下载附件部分
			if (aftable.Rows[0]["附件名称"] != System.DBNull.Value && aftable.Rows[0]["附件名称"].ToString() != "")
			{
				string reName = aftable.Rows[0]["附件名称"].ToString();
				// Shortens the display text only; e.g. a 25-character name shows its first 20
				// characters plus "...". The href still uses the full name.
				if (reName.Length > 20) 
				{
					reName = reName.Substring(0,20) + "...";
				} 

				AttachLink.Text = "<a target='_blank' href=\"/brametra/Office/AttachFolder/"+ Server.HtmlEncode(aftable.Rows[0]["附件编号"].ToString())+"/"+ Server.HtmlEncode(Server.UrlPathEncode(aftable.Rows[0]["附件名称"].ToString())) +"\">" + Server.HtmlEncode(reName) +"</a>";

				txtAttachBrief.Text = aftable.Rows[0]["附件说明"].ToString();

				LbeUpdateAttach.Text = "附件更新:";
				 LbeUpdateAttach.ForeColor = System.Drawing.Color.Black;

				// With an attachment present, the toolbar's attachment button is disabled and the
				// dialog height is reset.
				UIUtil.EnableToolbarButton(f_toolbar,"附件",false);
				RegisteredClientScript_ResizeWindow();
			}
			else
			{
				LbeUpdateAttach.Text = "附件:";
				 LbeUpdateAttach.ForeColor = System.Drawing.Color.Blue;
			}
		}

		//自适应窗口大小
		private void RegisteredClientScript_ResizeWindow()
		{
			string functionName = "<script language=javascript>\n";
			functionName += "window.dialogHeight='350px';\n";
			functionName += "</script>";

			// Appends the first suffix from 0 to 9999 that is not yet registered, so repeated
			// calls in one request each get their own script block.
			string scriptKey = System.DateTime.Now.ToString();
			int j=0;
			for(;j<10000;j++)
			{
				if(!this.Page.IsClientScriptBlockRegistered(scriptKey+j.ToString()))
					break;
			}	

			this.Page.RegisterClientScriptBlock(scriptKey+j.ToString(), functionName);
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton button = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			
			switch (button.Text)
			{
				case "确定":
					
					if (InspectData() == false)
					{
						return;
					}

					// Read before saving so that both branches can return the listing URL for this
					// record's folder.
					int catalogNO = f_data.GetCatalogNO(int.Parse(ViewState["FileNO"].ToString()));

					// 保存附件
					if (inputAttach.PostedFile.FileName != null && inputAttach.PostedFile.FileName != "")
					{
						if (IspectAttachData()==false)
						{
							return;
						}
							
						// 保存附件处理
						HandlerAttachSave();


						f_data.SetReturnValue(this, "File_main.aspx?FolderNO=" + catalogNO );
					}
					else
					{
						// Without a new upload, the attachment name and number columns are left as
						// they are, and only the name, content and attachment note change.
						string updateString = String.Format("UPDATE  协同办公_文件内容 SET 文件名称=N'{0}',内容=N'{1}',附件说明=N'{2}' WHERE 文件编号={3}",txtFileName.Text.Replace("'","''"),txtFileContent.Text.Replace("'","''"),txtAttachBrief.Text.Replace("'","''"),int.Parse(ViewState["FileNO"].ToString()));
						f_database.ExecuteModifyCommand(updateString);

						f_data.SetReturnValue(this, "File_main.aspx?FolderNO=" + catalogNO );
					}
					
					break;
				case "取消":
					JSUtil.CloseWindow(this);
					break;
				case "附件":			
					// Registers ClientAttachHandler to run in the browser after the page renders,
					// with no server-side change.
					JSUtil.ExecuteStartup(this,"ClientAttachHandler()");
						break;
			}


		}

	}
}
