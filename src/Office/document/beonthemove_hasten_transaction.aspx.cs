/*
 * Sends a hasten notice for one document and records it in the history table. The document number
 * comes in through Session["Event"] and is kept in ViewState. A two-step exchange with an employee
 * picker dialog fills the 附送 box: the hidden field HiddenCommon asks for the dialog, and
 * ViewState["KindCommon"] plus Session["thingNumber"] bring the picked accounts back. On OK the
 * page finds the document and its first pending handler and builds one message text. It writes
 * that text as internal mail rows, short message rows or both, then inserts a hasten record and
 * closes the dialog with a return value.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_hasten_transaction 的摘要说明。
	/// </summary>
	public class beonthemove_hasten_transaction : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		/// <summary>
		/// Item 0 selected makes the fixed system name the sender; otherwise the sender is
		/// Session["uid"].
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		/// <summary>
		/// Holds extra recipient accounts separated by commas.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtFigure;
		/// <summary>
		/// Item 0 sends internal mail and item 1 sends short messages. At least one must be
		/// checked.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath+"/PleaseLogin.aspx");
				// Response.Redirect already ends the response, so an anonymous request goes no
				// further even without a return.
				Response.End();				
			}
			if(!Page.IsPostBack)
			{
				if(Session["Event"] != null )
				{
					// Copied once on first load, so postbacks keep this document number even if
					// Session["Event"] changes later.
					ViewState["DocumentNumber"] = Session["Event"].ToString();				
				}
				txtFigure.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('附送')");
			}	
			// This is the second step of the picker exchange. KindCommon was set when the dialog
			// opened on an earlier request. thingNumber must be a string array, e.g. {"a","b","c"}
			// becomes "a,b,c".
			if(ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				string[] strNumber = (string[] ) Session["thingNumber"];
				switch(ViewState["KindCommon"].ToString())
				{
					case "附送":
						txtFigure.Text = strNumber[0];
						for(int i=1;i<=strNumber.GetUpperBound(0);i++)
						{
							txtFigure.Text =txtFigure.Text + "," + strNumber[i];
						}
						// Both markers are cleared so the picked accounts are copied only once.
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					default:
						break;
				}	
			}
			else if (Request["HiddenCommon"] !=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "附送":
						JSUtil.OpenDialog(this,"../../CommonUtility/ygUtility/employeenumber.htm", 420, 520, "beonthemove_hasten_transaction");
						ViewState["KindCommon"]="附送";
						break;					
					default:
						break;
				}
			}
			// Blanks the hidden field on the client, so the next postback does not open the picker
			// again.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].beonthemove_hasten_transaction.HiddenCommon.value=\"\"");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.beonthemove_hasten_transaction_PreRender);

		}
		#endregion

		private void beonthemove_hasten_transaction_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		private static string SqlText(string strValue)
		{
			if(strValue == null) return strValue;
			return strValue.Replace("'","''");
		}

		/// <summary>
		/// Any button other than Cancel, and an OK that completes, reaches the returnValue step at
		/// the end.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{		
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{//取消
				JSUtil.CloseWindow(this);			
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				
				// Assumes the check box list has at least two items.
				if(!CheckBoxList1.Items[0].Selected && !CheckBoxList1.Items[1].Selected )
				{
					JSUtil.Alert(this,"请您选择某种通知形式！");
					return;
				}
				string strSQL;
				string strContent;
				string strUserID;
				DBZenberia db = new DBZenberia();
				// Rows[0] of this result is read later without a check, so an unknown document
				// number throws there.
				strSQL="select 公文序号,公文字号,公文标题 from 协同办公_公文时限 where 公文序号='" + SqlText(ViewState["DocumentNumber"].ToString().Trim()) + "'";
				db.ExecuteSelectCommand(strSQL,"协同办公_公文时限");
				// Only the first pending handler (办理标志='N') becomes the recipient. With none, the
				// message omits a name and strUserID is empty.
				strSQL="select a.办理人,b.员工姓名 from 协同办公_公文办理 a,基础信息_员工编号 b where a.办理人=b.用户帐号 and a.公文序号='" + SqlText(ViewState["DocumentNumber"].ToString().Trim()) + "' and a.办理标志='N'";
				if(db.ExecuteSelectCommand(strSQL,"协同办公_公文办理")>0)
				{
					strContent = "该" + db.theDataSet.Tables["协同办公_公文办理"].Rows[0]["员工姓名"].ToString() + "办理的公文"+ db.theDataSet.Tables["协同办公_公文时限"].Rows[0]["公文标题"].ToString()+ "【"+ db.theDataSet.Tables["协同办公_公文时限"].Rows[0]["公文字号"].ToString()+ "】,请促以办理！";
					strUserID = db.theDataSet.Tables["协同办公_公文办理"].Rows[0]["办理人"].ToString();
				}
				else
				{
					strContent = "该办理的公文"+ db.theDataSet.Tables["协同办公_公文时限"].Rows[0]["公文标题"].ToString()+ "【"+ db.theDataSet.Tables["协同办公_公文时限"].Rows[0]["公文字号"].ToString()+ "】,请促以办理！";
					strUserID = "";
				}
				// New mail numbers derive from the current maximum, or 0 when the table is empty.
				// E.g. a maximum of 41 gives 42 for the handler's mail and 43 for the 附送 mail.
				strSQL="select 邮件编号=isnull(max(邮件编号),0) from 协同办公_内部邮件";
				db.ExecuteSelectCommand(strSQL,"协同办公_内部邮件");
				if(CheckBoxList1.Items[0].Selected)
				{
					if(RadioButtonList1.Items[0].Selected)
					{							
						strSQL=string.Format("insert into 协同办公_内部邮件(邮件编号,发信人,收信人,邮件主题,邮件内容,创建时间)  values ({0},'{1}','{2}','{3}','{4}','{5}')",int.Parse(db.theDataSet.Tables["协同办公_内部邮件"].Rows[0]["邮件编号"].ToString())+1,"协同办公系统",SqlText(strUserID),"系统邮件--公文催办",SqlText(strContent),System.DateTime.Now.ToString());
						try
						{
							db.ExecuteInsertCommand(strSQL);
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,"保存协同办公_内部邮件记录出错，出错原因为：" + ex.Message.ToString());
							return;
						}
						if(txtFigure.Text.Trim() !="")
						{
							// The whole 附送 text, commas included, goes into one mail row as a
							// single recipient value, unlike the short messages below.
							strSQL=string.Format("insert into 协同办公_内部邮件(邮件编号,发信人,收信人,邮件主题,邮件内容,创建时间)  values ({0},'{1}','{2}','{3}','{4}','{5}')",int.Parse(db.theDataSet.Tables["协同办公_内部邮件"].Rows[0]["邮件编号"].ToString())+2,"协同办公系统",SqlText(txtFigure.Text),"系统邮件--公文催办",SqlText(strContent),System.DateTime.Now.ToString());
							try
							{
								db.ExecuteInsertCommand(strSQL);
							}
							catch(Exception ex)
							{
								JSUtil.Alert(this,"保存协同办公_内部邮件记录出错，出错原因为：" + ex.Message.ToString());
								return;
							}
						}						
					}
					else
					{
						strSQL=string.Format("insert into 协同办公_内部邮件 (邮件编号,发信人,收信人,邮件主题,邮件内容,创建时间)  values ({0},'{1}','{2}','{3}','{4}','{5}')",int.Parse(db.theDataSet.Tables["协同办公_内部邮件"].Rows[0]["邮件编号"].ToString())+1,Session["uid"].ToString(),SqlText(strUserID),"系统邮件--公文催办",SqlText(strContent),System.DateTime.Now.ToString());
						try
						{
							db.ExecuteInsertCommand(strSQL);
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,"保存协同办公_内部邮件记录出错，出错原因为：" + ex.Message.ToString());
							return;
						}
						if(txtFigure.Text.Trim() !="")
						{
							strSQL=string.Format("insert into 协同办公_内部邮件(邮件编号,发信人,收信人,邮件主题,邮件内容,创建时间)  values ({0},'{1}','{2}','{3}','{4}','{5}')",int.Parse(db.theDataSet.Tables["协同办公_内部邮件"].Rows[0]["邮件编号"].ToString())+2,Session["uid"].ToString(),SqlText(txtFigure.Text),"系统邮件--公文催办",SqlText(strContent),System.DateTime.Now.ToString());
							try
							{
								db.ExecuteInsertCommand(strSQL);
							}
							catch(Exception ex)
							{
								JSUtil.Alert(this,"保存协同办公_内部邮件记录出错，出错原因为：" + ex.Message.ToString());
								return;
							}
						}							
					}	
				}
				// Each insert that fails stops the method, and rows already written stay in place.
				if(CheckBoxList1.Items[1].Selected)
				{					
					if(RadioButtonList1.Items[0].Selected)
					{
						strSQL=string.Format("insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values ('协同办公系统','{0}','6','{1}','{2}')",SqlText(strUserID),SqlText(strContent),System.DateTime.Now.ToString());
						try
						{
							db.ExecuteInsertCommand(strSQL);
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,"保存协同办公_短信息表记录出错，出错原因为：" + ex.Message.ToString());
							return;
						}
						if(txtFigure.Text.Trim() != "")
						{
							// Each comma-separated entry gets its own row and entries are not
							// trimmed. E.g. "u1, u2" yields "u1" and " u2".
							string[] strFigure = txtFigure.Text.Trim().Split(',');
							for(int i=0;i<=strFigure.GetUpperBound(0);i++)
							{
								strSQL=string.Format("insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values ('协同办公系统','{0}','6','{1}','{2}')",SqlText(strFigure[i]),SqlText(strContent),System.DateTime.Now.ToString());
								try
								{
									db.ExecuteInsertCommand(strSQL);
								}
								catch(Exception ex)
								{
									JSUtil.Alert(this,"保存协同办公_短信息表记录出错，出错原因为：" + ex.Message.ToString());
									return;
								}
							}
						}
					}
					else
					{						
						strSQL=string.Format("insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values ('{0}','{1}','6','{2}','{3}')",Session["uid"].ToString(),SqlText(strUserID),SqlText(strContent),System.DateTime.Now.ToString());
						try
						{
							db.ExecuteInsertCommand(strSQL);
						}
						catch(Exception ex)
						{
							JSUtil.Alert(this,"保存协同办公_短信息表记录出错，出错原因为：" + ex.Message.ToString());
							return;
						}
						if(txtFigure.Text.Trim() != "")
						{
							string[] strFigure = txtFigure.Text.Trim().Split(',');
							for(int i=0;i<=strFigure.GetUpperBound(0);i++)
							{
								strSQL=string.Format("insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values ('{0}','{1}','6','{2}','{3}')",Session["uid"].ToString(),SqlText(strFigure[i]),SqlText(strContent),System.DateTime.Now.ToString());
								try
								{
									db.ExecuteInsertCommand(strSQL);
								}
								catch(Exception ex)
								{
									JSUtil.Alert(this,"保存协同办公_短信息表记录出错，出错原因为：" + ex.Message.ToString());
									return;
								}
							}
						}						
					}
				}
				// The next hasten number is max+1, or 1 on an empty table.
				strSQL="select 催办序号=isnull(max(催办序号),0)+1 from 协同办公_催办记录";
				db.ExecuteSelectCommand(strSQL,"协同办公_催办记录");				
				// This record's 公文序号 and 催办序号 pair is the key the history page deletes by.
				strSQL=string.Format("insert into 协同办公_催办记录(催办序号,公文序号,催办时间,转送人员帐号,附送人员帐号,催办内容)values ('{0}','{1}','{2}','{3}','{4}','{5}')",db.theDataSet.Tables["协同办公_催办记录"].Rows[0]["催办序号"].ToString(),SqlText(ViewState["DocumentNumber"].ToString().Trim()),System.DateTime.Now.ToString(),SqlText(strUserID),SqlText(txtFigure.Text.Trim()),SqlText(txtDescription.Text.Trim()));
				try
				{
					db.ExecuteInsertCommand(strSQL);
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"保存协同办公_催办记录记录出错，出错原因为：" + ex.Message.ToString());
					return;
				}											

			}			
			// Tells the opening window to resubmit, through the modal dialog's return value,
			// before the dialog closes.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
	}
}
