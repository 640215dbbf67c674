/*
 * Composes internal messages kept in 协同办公_内部邮件, one row per receiver with flags and up to three
 * attachment slots. Page_Load pre-fills fields for reply, forward or edit, and on every request
 * stores any posted file through SaveAccessory. HidEmailNO carries "row number,last slot" across
 * postbacks, so SaveAccessory, FillOriginalInfo and SendEmail agree on which row holds the
 * attachments. Send and save validate first, then call SendEmail for a new message or UpdateEmail
 * when ViewState["EmailNO"] holds an edited one. ViewState["SaveEmail"] makes either of them write
 * 发送标记 as 0.
 */
namespace brametra.Office.Communion.Email
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		WriteEmail 的摘要说明。
	/// </summary>
	public class WriteEmail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtReceiver;
		protected System.Web.UI.WebControls.TextBox txtCopy;
		protected System.Web.UI.WebControls.TextBox txtSecretCopy;
		protected System.Web.UI.WebControls.TextBox txtAttach;
		protected System.Web.UI.WebControls.TextBox txtSubject;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.HtmlControls.HtmlInputFile AttachFile;

		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
	
		protected DBZenberia f_database	= new DBZenberia();
		/// <summary>
		/// Holds "master,detail": the 邮件编号 of the attachment row and the highest slot, 1 to 3,
		/// filled so far; it stays empty until an attachment is stored.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidEmailNO;
		/// <summary>
		/// Set only for Reply and Transmit; FillOriginalInfo reads it to choose between filling a
		/// reply and filling a forward.
		/// </summary>
		protected string f_type;

		private void Page_Load(object sender, System.EventArgs e)
		{
			((System.Web.UI.WebControls.WebControl)Toolbar2).Visible=true;

			// Applied once and then cleared, since Page_Load runs on every postback and would
			// otherwise keep overwriting the field.
			if(Session["Email_UserID"] != null)
			{
				txtReceiver.Text=Session["Email_UserID"].ToString();
				Session["Email_UserID"]=null;
			}

			if(Request["action"] != null)
			{
				Action_EventHandler();
			}

			// Runs before the click handlers, as postback events fire after Load, so a file posted
			// with a send is stored and HidEmailNO updated before SendEmail reads it.
			SaveAccessory();

			if(HidEmailNO.Value!="")
			{
				// At slot 3, e.g. "57,3", every attachment column is taken, so the 附件 button is
				// disabled.
				if(int.Parse(HidEmailNO.Value.Split(new Char [] {','})[1])==3)
				{
					UIUtil.EnableToolbarButton(Toolbar2,"附件",false);
				}
			}
		}

		/// <summary>
		/// Reply and Transmit set f_type first because FillOriginalInfo branches on it; Edit keeps
		/// the number in ViewState, which routes later sends and saves to UpdateEmail.
		/// </summary>
		private void Action_EventHandler()
		{
			switch(Request["action"])
			{
				case "Reply":
					f_type=Request["action"];
					if(Session["EmailNO"]!=null)
					{
						FillOriginalInfo(int.Parse(Session["EmailNO"].ToString()));
					}
					break;
				case "Transmit":
					f_type=Request["action"];
					if(Session["EmailNO"]!=null)
					{
						FillOriginalInfo(int.Parse(Session["EmailNO"].ToString()));
					}
					break;
				case "Edit":
					if(Session["EmailNO"]!=null)
					{
						this.ViewState["EmailNO"]=Session["EmailNO"];
						FillOriginalInfoForEdit(int.Parse(Session["EmailNO"].ToString()));
					}
					break;
			}
			// Makes the prefill one-shot; the script points the client form at the bare page URL,
			// so later postbacks carry no action parameter.
			Session["EmailNO"]=null;
			JSUtil.ExecuteBlock(this,"WriteEmail.action='WriteEmail.aspx'");
		}

		/// <summary>
		/// Overwrites the edited row, resets 阅读标记 to 0, and writes 发送标记 as 1 for a send or 0 after
		/// a save; quotes are doubled so the text stays inside the SQL literals.
		/// </summary>
		private void UpdateEmail()
		{

			string f_cmdText="UPDATE  协同办公_内部邮件 SET 收信人='{0}',邮件主题='{1}',邮件内容='{2}',创建时间='{3}',发送标记={4},阅读标记={5} WHERE	邮件编号={6}";
			f_cmdText=string.Format(f_cmdText,this.txtReceiver.Text.Replace("'","''"),this.txtSubject.Text.Replace("'","''"),
				this.txtContent.Text.Replace("'","''"),System.DateTime.Now,(this.ViewState["SaveEmail"]==null)?1:0,0,this.ViewState["EmailNO"].ToString());
			f_database.ExecuteModifyCommand(f_cmdText);
		}

		/// <summary>
		/// A new attachment row gets the highest 邮件编号 plus 1 (1 on an empty table) and slot 1, and
		/// is INSERTed. Otherwise the slot advances and the row is UPDATEd: "57,1" writes 附件名2,
		/// 附件内容2 and 附件类型2 of row 57 and leaves "57,2".
		/// </summary>
		private void SaveAccessory()
		{
			if(AttachFile.Value=="")
			{
				return;
			}

			int iMasterNO=1;
			int iDetailNO=1;

			if(HidEmailNO.Value=="")
			{
				DBZenberia dbZenberia=new DBZenberia();

				dbZenberia.ExecuteSelectCommand("select top 1 * from 协同办公_内部邮件 order by 邮件编号 desc","innerEmail");
				DataTable innerEmail=dbZenberia.theDataSet.Tables["innerEmail"];
				if(innerEmail.Rows.Count>0)
				{
					iMasterNO=int.Parse(innerEmail.Rows[0]["邮件编号"].ToString());
					iMasterNO++;
				}
			}
			else
			{
				iMasterNO=int.Parse(HidEmailNO.Value.Split(new Char [] {','})[0]);
				iDetailNO=int.Parse(HidEmailNO.Value.Split(new Char [] {','})[1])+1;
			}

			HidEmailNO.Value=iMasterNO.ToString()+","+iDetailNO.ToString();


			//以下是往数据库写流

			System.Data.SqlClient.SqlCommand sqlComm=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlConnection sqlConn=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			System.Data.SqlClient.SqlParameter paramImageData=new System.Data.SqlClient.SqlParameter("@File1",System.Data.SqlDbType.Image);

			// The bytes travel as the @File1 Image parameter; only the name and content type are
			// embedded in the SQL text.
			byte[] bytesFileData=new byte[AttachFile.PostedFile.ContentLength];
			AttachFile.PostedFile.InputStream.Read(bytesFileData,0,bytesFileData.Length);

			sqlComm.Parameters.Add(paramImageData);

			string strFileName=System.IO.Path.GetFileName(AttachFile.Value).Replace("'","''");
			string strFileType=(AttachFile.PostedFile.ContentType+"").Replace("'","''");

			sqlComm.CommandText="insert into   协同办公_内部邮件 (邮件编号, 附件名1,附件内容1,附件类型1)  values ( "+iMasterNO.ToString()
				+",'"+strFileName
				+"', @File1 ,'"+strFileType+"')";
			if(iDetailNO!=1)
			{
				sqlComm.CommandText="update  协同办公_内部邮件 set  附件名"+iDetailNO.ToString()+"= '"+strFileName
					+"' , 附件内容"+iDetailNO.ToString()+" = @File1 ,附件类型"+iDetailNO.ToString()+" = '"+strFileType
					+"' where   邮件编号 = "+iMasterNO.ToString();
			}
			sqlComm.Parameters["@File1"].Value=bytesFileData;
			sqlComm.Connection=sqlConn;
			sqlConn.Open();
			sqlComm.ExecuteNonQuery();
			sqlConn.Close();
		}

		/// <summary>
		/// Batches one statement per comma-separated receiver. With HidEmailNO "40,2" and receivers
		/// "a,b,c", row 40 is updated for a, rows 41 and 42 are inserted for b and c, and row 40's
		/// three slots are copied into 41 and 42. Without HidEmailNO, numbering starts at the
		/// highest 邮件编号 plus 1.
		/// </summary>
		private void SendEmail()
		{
			int iMasterNO=1;

			DBZenberia dbZenberia=new DBZenberia();

			if(HidEmailNO.Value=="")
			{
				dbZenberia.ExecuteSelectCommand("select top 1 * from 协同办公_内部邮件 order by 邮件编号 desc","innerEmail");
				DataTable innerEmail=dbZenberia.theDataSet.Tables["innerEmail"];
				if(innerEmail.Rows.Count>0)
				{
					iMasterNO=int.Parse(innerEmail.Rows[0]["邮件编号"].ToString());
					iMasterNO++;
				}
			}
			else
			{
				iMasterNO=int.Parse(HidEmailNO.Value.Split(new Char [] {','})[0]);
				int iDetailNO=int.Parse(HidEmailNO.Value.Split(new Char [] {','})[1])+1;
			}

			string [] receivers=this.txtReceiver.Text.Split(new Char [] {','});

			string strAddRecord="";
			string strExceptAttach="";

			for(int i=0;i<receivers.Length;i++)
			{
				// Only the first receiver reuses the attachment row; the post-increment below
				// gives each following receiver the next number.
				if(HidEmailNO.Value!="" && i==0)
				{
					strExceptAttach="A.邮件编号 = '"+iMasterNO.ToString()+"'";
					strAddRecord= "\n update  协同办公_内部邮件 set 发信人 = '{0}',收信人 = '{1}',邮件主题 = '{2}',邮件内容 = '{3}',创建时间 = '{4}',阅读标记 = {5},发送标记 = {6},删除标记 = {7} where  邮件编号 = {8}";
					strAddRecord=string.Format(strAddRecord,Session["uid"].ToString().Replace("'","''"),receivers[i].Replace("'","''"),this.txtSubject.Text.Trim().Replace("'","''"),this.txtContent.Text.Trim().Replace("'","''"),
						System.DateTime.Now,0,(this.ViewState["SaveEmail"]==null)?1:0,0,iMasterNO++.ToString());
				}
				else
				{
					// Builds "A.邮件编号 = '40' and (B.邮件编号 = '41' or B.邮件编号 = '42'", where A is the
					// attachment row; the copy statement adds the closing parenthesis.
					if(strExceptAttach!="")
					{
						if(i==1)
						{
							strExceptAttach+=" and (B.邮件编号 = '"+iMasterNO.ToString()+"'";
						}
						else
						{
							strExceptAttach+=" or B.邮件编号 = '"+iMasterNO.ToString()+"'";
						}
					}
					strAddRecord += string.Format(" \n insert into 协同办公_内部邮件(邮件编号,发信人,收信人,邮件主题,邮件内容,创建时间,阅读标记,发送标记,删除标记) values ({0},'{1}','{2}','{3}','{4}','{5}',{6},{7},{8})",
						iMasterNO++.ToString(),Session["uid"].ToString().Replace("'","''"),receivers[i].Replace("'","''"),this.txtSubject.Text.Trim().Replace("'","''"),this.txtContent.Text.Trim().Replace("'","''"),
						System.DateTime.Now,0,(this.ViewState["SaveEmail"]==null)?1:0,0);
				}
			}
			// With a single receiver the attachment row is already that receiver's row, so no copy
			// is needed.
			if(receivers.Length>1 && HidEmailNO.Value!="")
			{
				strAddRecord+="\n update B set  B.附件名1 = A.附件名1,B.附件内容1 = A.附件内容1,B.附件类型1 = A.附件类型1, B.附件名2 = A.附件名2,B.附件内容2 = A.附件内容2,"+
					" B.附件类型2 = A.附件类型2,B.附件名3 = A.附件名3,B.附件内容3 = A.附件内容3 ,B.附件类型3 = A.附件类型3 "+
					"          from 协同办公_内部邮件 as A ,协同办公_内部邮件 as B "+
					" where "+strExceptAttach+")";
			}
			dbZenberia.ExecuteInsertCommand(strAddRecord);
		}

		/// <summary>
		/// Rows[0] is read unchecked, so the message number must exist.
		/// </summary>
		private void FillOriginalInfoForEdit(int f_EmailNO)
		{
			string f_cmdText=string.Format("select * from 协同办公_内部邮件 where 邮件编号={0}",f_EmailNO);
			f_database.ExecuteSelectCommand(f_cmdText,"innerEmail");
			DataTable dataTable=f_database.theDataSet.Tables["innerEmail"];

			this.txtSubject.Text=dataTable.Rows[0]["邮件主题"].ToString();
			this.txtReceiver.Text=dataTable.Rows[0]["收信人"].ToString();
			// Any exception while reading the two copy columns is ignored, so the content is still
			// filled.
			try
			{
				this.txtCopy.Text=dataTable.Rows[0]["抄送人"].ToString();
				this.txtSecretCopy.Text=dataTable.Rows[0]["秘密抄送人"].ToString();
			}
			catch
			{
			}
			this.txtContent.Text=dataTable.Rows[0]["邮件内容"].ToString();
		}

		/// <summary>
		/// Reply addresses the original sender and forward clears the receiver; both quote the
		/// original under an Original Message header.
		/// </summary>
		private void FillOriginalInfo(int f_EmailNO)
		{
			string f_cmdText=string.Format("select * from 协同办公_内部邮件 where 邮件编号={0}",f_EmailNO);
			f_database.ExecuteSelectCommand(f_cmdText,"innerEmail");
			DataTable dataTable=f_database.theDataSet.Tables["innerEmail"];

			if(f_type=="Reply")
			{
				this.txtReceiver.Text=dataTable.Rows[0]["发信人"].ToString();
				this.txtSubject.Text="Re："+dataTable.Rows[0]["邮件主题"].ToString();
			}
			else
			{
				this.txtReceiver.Text="";
				this.txtSubject.Text="Fw："+dataTable.Rows[0]["邮件主题"].ToString();
			}
			string strContent="  ----- Original Message -----\nFrom:";

			strContent+=dataTable.Rows[0]["发信人"].ToString();
			strContent+="\nTo: ";
			strContent+=dataTable.Rows[0]["收信人"].ToString();
			strContent+="\nSubject: ";
			strContent+=dataTable.Rows[0]["邮件主题"].ToString();
			strContent+="\n ";
			strContent+=dataTable.Rows[0]["邮件内容"].ToString();
			this.txtContent.Text=strContent;

			if(f_type=="Reply")
			{
				return;
			}
			string f_fileName;
			DBZenberia dbZenberia=new DBZenberia();
			int iMasterNO=1;
			int iDetailNO=1;
			// Forwarded attachments are copied into a fresh row numbered highest 邮件编号 plus 1.
			// HidEmailNO points at that row, so SendEmail shares the attachments and SaveAccessory
			// appends after them.
			if(dataTable.Rows[0]["附件名1"].ToString()!="")
			{
				dbZenberia.ExecuteSelectCommand("select top 1 * from 协同办公_内部邮件 order by 邮件编号 desc","innerEmail");
				DataTable innerEmail=dbZenberia.theDataSet.Tables["innerEmail"];
				if(dataTable.Rows.Count>0)
				{
					iMasterNO=int.Parse(innerEmail.Rows[0]["邮件编号"].ToString());
					iMasterNO++;
				}

				f_fileName=" insert into 协同办公_内部邮件 (邮件编号, 附件名1 , 附件内容1,附件类型1, 附件名2,附件内容2, 附件类型2,附件名3 ,附件内容3 ,附件类型3) "+
					" select "+iMasterNO.ToString()+", 附件名1 , 附件内容1,附件类型1, 附件名2,附件内容2, 附件类型2,附件名3 ,附件内容3 ,附件类型3 "+
					"  from 协同办公_内部邮件  where  邮件编号 = "+ f_EmailNO.ToString();
				dbZenberia.ExecuteModifyCommand(f_fileName);

				this.txtAttach.Text=dataTable.Rows[0]["附件名1"].ToString();

				HidEmailNO.Value=iMasterNO.ToString()+","+iDetailNO.ToString();
			}
			// With 附件名1 and 附件名2 set, HidEmailNO becomes e.g. "58,2", so the next upload goes to
			// slot 3.
			if(dataTable.Rows[0]["附件名2"].ToString()!="")
			{
				this.txtAttach.Text+=","+dataTable.Rows[0]["附件名2"].ToString();

				HidEmailNO.Value=iMasterNO.ToString()+","+(2).ToString();
			}
			if(dataTable.Rows[0]["附件名3"].ToString()!="")
			{
				this.txtAttach.Text+=","+dataTable.Rows[0]["附件名3"].ToString();

				HidEmailNO.Value=iMasterNO.ToString()+","+(3).ToString();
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.f_toolbar.Init += new System.EventHandler(this.f_toolbar_Init);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.WriteEmail_PreRender);

		}
		#endregion

		/// <summary>
		/// Reports only the first empty field, checked in the order receiver, subject, content;
		/// text made only of spaces passes.
		/// </summary>
		private bool InspectSendData()
		{
			if(this.txtReceiver.Text=="")
			{
				JSUtil.Alert(this,"无法发送邮件。"+"\n\n"+"您没有填写邮件收件人。");
				JSUtil.Focus(this,"document.all.txtReceiver");
				return false;
			}
			if(this.txtSubject.Text=="")
			{
				JSUtil.Alert(this,"无法发送邮件。"+"\n\n"+"您没有填写邮件主题。");
				JSUtil.Focus(this,"document.all.txtSubject");
				return false;
			}
			if(this.txtContent.Text=="")
			{
				JSUtil.Alert(this,"无法发送邮件。"+"\n\n"+"您没有填写邮件内容。");
				JSUtil.Focus(this,"document.all.txtContent");
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Has no receiver check, so a message can be saved without one.
		/// </summary>
		private bool InspectSaveData()
		{
			if(this.txtSubject.Text=="")
			{
				JSUtil.Alert(this,"无法保存邮件。"+"\n\n"+"您没有填写邮件主题。");
				JSUtil.Focus(this,"document.all.txtSubject");
				return false;
			}
			if(this.txtContent.Text=="")
			{
				JSUtil.Alert(this,"无法保存邮件。"+"\n\n"+"您没有填写邮件内容。");
				JSUtil.Focus(this,"document.all.txtContent");
				return false;
			}
			return true;
		}

		private void AppendAttachFile()
		{
			JSUtil.ExecuteStartup(this,"window.flag = 1");
		}
		
		

		/// <summary>
		/// The key is the current time text plus the first counter not yet registered, so the block
		/// is not dropped as a duplicate; if 0 to 9999 are all taken, 10000 is used.
		/// </summary>
		private void RegisteredClientScript_EmailSuccessSend()
		{
			string script="<script language=javascript>\n";
			if(this.ViewState["SaveEmail"]==null)
			{
				script=script+" window.alert('邮件发送成功！')\n";
			}
			else
			{
				script=script+" window.alert('邮件保存成功！')\n";
			}
			script+=" window.close();";
			script+="</script>";
			string strKey=System.DateTime.Now.ToString();
			int i=0;
			for(;i<10000;i++)
			{
				if(!this.Page.IsClientScriptBlockRegistered(strKey+i.ToString()))
				{
					break;
				}
			}
			this.Page.RegisterClientScriptBlock(strKey+i.ToString(),script);
		}
		

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton button=(Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			switch (button.Text)
			{
				case "发送" :
					if(!InspectSendData()) return;
					if(this.ViewState["EmailNO"]==null)
					{
						SendEmail();
					}
					else
					{
						UpdateEmail();
					}
					RegisteredClientScript_EmailSuccessSend();
					break;
				case "保存" :
					if(!InspectSaveData()) return;
					// Set before writing, so 发送标记 is stored as 0 and the alert says saved; the
					// value stays in ViewState for later postbacks.
					this.ViewState["SaveEmail"]="Save";
					if(this.ViewState["EmailNO"]==null)
					{
						SendEmail();
					}
					else
					{
						UpdateEmail();
					}
					RegisteredClientScript_EmailSuccessSend();
					break;
				case "附件" :
					AppendAttachFile();
					break;
				case "帮助" :
					// A static help file under the application path is preferred, then DBUtil's
					// help page.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\office\\Communion\\email.htm"))
					{
						JSUtil.OpenIEWindowRight(this,"../../help/office/Communion/email.htm",250);
					}
					else if(DBUtil.IsHelpExists("inventory/office/Communion/email.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=office/Communion/email.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
					break;
				case "退出" :
					JSUtil.CloseParent(this);
					break;
			}
		}

		private void f_toolbar_Init(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Double-click calls the client OnDblclick_txtReceiver; key down clears contentEditable
		/// and key up sets it again.
		/// </summary>
		private void WriteEmail_PreRender(object sender, System.EventArgs e)
		{
			this.txtReceiver.Attributes.Add("OnDblclick","OnDblclick_txtReceiver()");		
			this.txtReceiver.Attributes.Add("title","双击选择");
			this.txtReceiver.Attributes.Add("OnKeyDown","javascript:event.srcElement.contentEditable=false;");
			this.txtReceiver.Attributes.Add("OnKeyUp","javascript:event.srcElement.contentEditable=true;");
		}

		/// <summary>
		/// Hidden for this response only, since Page_Load makes Toolbar2 visible again on each
		/// request before click handlers run.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			((System.Web.UI.WebControls.WebControl)Toolbar2).Visible=false;
		}

		/// <summary>
		/// Every Toolbar1 button runs the same send path as 发送.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(!InspectSendData()) return;
			if(this.ViewState["EmailNO"]==null)
			{
				SendEmail();
			}
			else
			{
				UpdateEmail();
			}
			RegisteredClientScript_EmailSuccessSend();
		}
	}
}
