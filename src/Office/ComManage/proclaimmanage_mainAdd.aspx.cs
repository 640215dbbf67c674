/*
 * Form page for publishing a new announcement. Client script sets the HiddenCommon field and posts
 * back; the page opens a calendar or department dialog and notes which one in ViewState. A later
 * postback copies the dialog's result from Session into the matching box. When Session["Event"] is
 * "Issuance", AddSave validates the form and inserts one row in 协同办公_公告通知. If the check box is
 * ticked, it also messages every employee of each chosen department. A failure resubmits the top
 * frame form, and a success loads the list page in the main frame.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// proclaimmanage_mainAdd 的摘要说明。
	/// </summary>
	public class proclaimmanage_mainAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Label Label5;
		
		protected System.Web.UI.WebControls.TextBox txtIssuanceRange;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtInureDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtContent;

		/// <summary>
		/// One connection per page instance, opened and closed inside AddSave around the count
		/// queries and the insert; the other queries go through DBZenberia.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private static string JsText(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
			foreach(char c in s)
			{
				if(c=='\''||c=='"'||c=='\\'||c=='<'||c=='>'||c=='&'||c<' '||c=='\u2028'||c=='\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Validates the form and saves the announcement. It returns -1 after an alert on the first
		/// failed check or on a failed insert, and 0 otherwise. Checks run in order (range, title,
		/// 生效日期, 终止日期, content), so only the first problem is reported.
		/// </summary>
		private int AddSave()
		{
			//验证"发布范围"文本框
			if(txtIssuanceRange.Text.Trim()=="")
			{
				JSUtil.Alert(this,"请指定发布范围！");
				return -1;
			}

			String strRange=txtIssuanceRange.Text.Trim();
			// The range is a comma-separated list of department numbers. Duplicates are compared
			// as typed, while the existence query trims each entry. Example: "01,03,01" stops at
			// the first entry with 01 reported as repeated, before any existence query runs.
			String [] strArray=strRange.Split(',');
			int i,j;

			for(i=0;i<=strArray.GetUpperBound(0);i++)
			{
				for(j=i+1;j<=strArray.GetUpperBound(0);j++)
				{
				  if(strArray[i]==strArray[j])
				  {
					 JSUtil.Alert(this,"部门编号"+JsText(strArray[i])+"重复！");
					 return -1;
				  }
				}

				string strTmp=" select * from 基础信息_部门编号 where 部门编号='"+strArray[i].Trim().Replace("'","''")+"'";
				DBZenberia aDB = new DBZenberia();
				if(aDB.ExecuteSelectCommand(strTmp,"基础信息_部门编号")<1)
				{
					JSUtil.Alert(this,"部门编号 "+JsText(strArray[i])+" 不存在，请重新输入！");
					return -1;	
				}
				
			}

			//验证"标题"文本框
			if(txtTitle.Text.Trim()=="")
			{
				JSUtil.Alert(this,"公告通知的标题不能为空！");
				return -1;
			}

			//验证"生效日期"文本框
			if(txtInureDate.Text.Trim()!="")
			{
				try
				{
					// Called only to see whether the text parses; the value is parsed again below.
					Convert.ToDateTime(txtInureDate.Text.Trim());
				}
				catch
				{
					JSUtil.Alert(this,"您所输入的生效日期类型出错，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtInureDate.focus(); document.all.txtInureDate.select() \",200)");
					return -1;
				}

				// Compared with today's midnight, so a 生效日期 of today is allowed.
				if(Convert.ToDateTime(txtInureDate.Text.Trim())<DateTime.Today)
				{
					JSUtil.Alert(this,"生效日期不能早于今天！");
					return -1;
				}
				
			}			
			
			//验证"终止日期"文本框
			if(txtEndDate.Text.Trim()!="")
			{
				//验证日期类型是否正确
				try
				{
					Convert.ToDateTime(txtEndDate.Text.Trim());
				}
				catch
				{
					JSUtil.Alert(this,"您所输入的终止日期类型出错，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus();document.all.txtEndDate.select()\",200)");
					return -1;
				}

				// 终止日期 may equal 生效日期; only a later start is rejected.
				if(txtInureDate.Text.Trim()!="" && Convert.ToDateTime(txtInureDate.Text)>Convert.ToDateTime(txtEndDate.Text))
				{
					JSUtil.Alert(this,"生效日期不能晚于终止日期！");
					return -1;
				}
			}

			//验证"内容"文本框
			if(txtContent.Text.Trim()=="")
			{
				JSUtil.Alert(this,"公告通知的内容不能为空！");
				return -1;
			}
			// The limit applies to the trimmed text, which is what gets stored.
			if(txtContent.Text.Trim().Length>2000)
			{
				JSUtil.Alert(this,"公告通知的内容过于冗长，请精简！");
				return -1;
			}

			SqlCommand myCommand= new SqlCommand();
			myCommand.Connection=sqlConnection1;
			
			sqlConnection1.Open();

			myCommand.CommandText="select count(*) from 基础信息_部门编号";
			int iRow=(int)myCommand.ExecuteScalar();
			// Duplicates were rejected and every entry exists, so a list as long as the department
			// table names every department. The range is then stored as ALL_DEPT instead of the
			// list. Example: 6 departments in the table and 6 entries given stores ALL_DEPT.
			if(iRow==strArray.GetUpperBound(0)+1)
			{
				// The new 公告编号 is the current row count plus one; for example, 12 rows give 13.
				myCommand.CommandText="select count(*) from 协同办公_公告通知";
			    int iRow1=(int)myCommand.ExecuteScalar();
				myCommand.CommandText="insert into 协同办公_公告通知(公告编号,用户帐号,部门范围,主题,内容,生效日期,失效日期,发送日期)"+
					" values(@No,@Uid,'ALL_DEPT',@Title,@Content,@InureDate,@EndDate,@SendDate)";
				myCommand.Parameters.Add(new SqlParameter("@No",iRow1+1));
			}
			else
			{
				myCommand.CommandText="select count(*) from 协同办公_公告通知";
				int iRow1=(int)myCommand.ExecuteScalar();
				myCommand.CommandText="insert into 协同办公_公告通知(公告编号,用户帐号,部门范围,主题,内容,生效日期,失效日期,发送日期)"+
					" values(@No,@Uid,@Range,@Title,@Content,@InureDate,@EndDate,@SendDate)";
				myCommand.Parameters.Add(new SqlParameter("@No",iRow1+1));
				myCommand.Parameters.Add(new SqlParameter("@Range",txtIssuanceRange.Text.Trim()));
			}
			myCommand.Parameters.Add(new SqlParameter("@Uid",Session["uid"].ToString()));
			myCommand.Parameters.Add(new SqlParameter("@Title",txtTitle.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Content",txtContent.Text.Trim()));
			// An empty 生效日期 means today; an empty 终止日期 is stored as a database null, which the
			// list page reads as having no end.
			myCommand.Parameters.Add(new SqlParameter("@InureDate",(txtInureDate.Text.Trim()=="" ? DateTime.Now.ToShortDateString():txtInureDate.Text.Trim())));
			myCommand.Parameters.Add(new SqlParameter("@EndDate",(txtEndDate.Text.Trim()=="" ? (object)DBNull.Value:txtEndDate.Text.Trim())));
			myCommand.Parameters.Add(new SqlParameter("@SendDate",DateTime.Now.ToString()));

			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception ce)
			{
				// The connection is closed on this path too, because the return skips the close
				// below.
				sqlConnection1.Close();
				JSUtil.Alert(this,"保存协同办公_公告通知记录出错，出错原因为："+ce.Message.ToString());
				return -1;
			}

			sqlConnection1.Close();

			//如果发布消息到个人桌面上
			if(CheckBox1.Checked)
			{
				// Messages are sent per department only after the announcement is saved. Each
				// employee account found for the department gets one row, with the send time set
				// to 生效日期 or, if that is empty, the current time.
				for(i=0;i<=strArray.GetUpperBound(0);i++)
				{
					//员工表中查找出部门下全部个人
					DBZenberia aDB = new DBZenberia();
					string sql="select 用户帐号  from  基础信息_员工编号 where 部门编号='"+strArray[i].Replace("'","''")+"'";
					aDB.ExecuteSelectCommand(sql,"基础信息_员工编号");
					DataTable theDT=aDB.theDataSet.Tables["基础信息_员工编号"];

					//给部门的每个员工相应发消息
					for(int k=0;k<theDT.Rows.Count;k++)
					{
						string strInsertCommand="insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间)"+
							" values ('{0}','{1}','1','{2}','{3}')";

						strInsertCommand=String.Format(strInsertCommand,
							(Session["uid"].ToString().Replace("'","''")),
							(theDT.Rows[k]["用户帐号"].ToString().Replace("'","''")),("请查看公告通知！标题："+txtTitle.Text.Trim()).Replace("'","''"),
							(txtInureDate.Text.Trim()==""?DateTime.Now.ToString():DateTime.Parse(txtInureDate.Text.Trim()).ToString()));

						// A failed message insert is ignored, so the remaining messages are still
						// sent and AddSave still returns 0.
						try
						{
							aDB.ExecuteInsertCommand(strInsertCommand);
						}
						catch(Exception)
						{
						}
					}
				}
			}

			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				txtIssuanceRange.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('发布范围')");//加入双击的新建函数
				txtInureDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('生效日期')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('终止日期')");
				txtInureDate.Style.Add("TEXT-ALIGN","center");
				txtEndDate.Style.Add("TEXT-ALIGN","center");
			}
			
			//如果发布范围对话框或日历对话框有返回值
			if(this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			switch(this.ViewState["KindCommon"].ToString())
			{
				// A result is handled only when ViewState names a pending dialog and its Session
				// slot holds a value. Kinds ending in 日期 read Session["Date"]; 发布范围 reads the
				// string array in Session["thingNumber"].
				case"发布范围":
					String [] strTmp=(String[])Session["thingNumber"];

					// The chosen numbers are joined with commas; for example, {"01","03"} gives
					// 01,03.
					txtIssuanceRange.Text=strTmp[0];
					for(int i=1;i<=strTmp.GetUpperBound(0);i++)
					{
						txtIssuanceRange.Text=txtIssuanceRange.Text+","+strTmp[i];
					}

					// Clearing both the ViewState kind and the Session slot makes each dialog
					// result apply only once.
					this.ViewState["KindCommon"]=null;
					Session["thingNumber"]=null;
					break;
				case"生效日期":
					txtInureDate.Text=Session["Date"].ToString();

					this.ViewState["KindCommon"]=null;
					Session["Date"]=null;
					break;
				case"终止日期":
					txtEndDate.Text=Session["Date"].ToString();

					this.ViewState["KindCommon"]=null;
					Session["Date"]=null;
					break;
			}//end switch

			//如果请求了日历对话框或部门选择对话框，就打开相应的对话框
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			switch(Request["HiddenCommon"])
			{
				// This switch sits in the else of the result check, so a dialog opens only when no
				// result is waiting. The kind saved in ViewState tells the postback after the
				// dialog closes which box to fill.
				case"生效日期":
					JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"proclaimmanage_mainAdd");
					this.ViewState["KindCommon"]="生效日期";
					break;
				case"终止日期":
					JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"proclaimmanage_mainAdd");
					this.ViewState["KindCommon"]="终止日期";
					break;
				case"发布范围":
					JSUtil.OpenDialog(this,"proclaimmanage_dept_choose.aspx",380,520,"proclaimmanage_mainAdd");
					this.ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
			}//end switch
			
		
			if(Session["Event"]!=null)
				switch(Session["Event"].ToString())
				{
					// The flag is cleared before saving so a repeated request does not save twice;
					// on failure it is replaced by AddSaveMiss.
					case "Issuance":
						Session["Event"]=null;//先将全局变量的值为空
					   	
						if(AddSave()==-1)//返回-1,说明出错了
						{
							Session["Event"]="AddSaveMiss";//所有文本框的值仍为用户最初写的值
							//回到新建页面
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].proclaimmanage_top");
						}
						else
						{
							//返回主页面
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"proclaimmanage_main.aspx\"");
						}
					break;

				}
			//将HiddenCommon的值变为空，防止后面没有按钮点击时进来弹出对话框
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].proclaimmanage_mainAdd.HiddenCommon.value=\"\"");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.proclaimmanage_mainAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Writes HiddenCommon back as a hidden field holding the value just posted, so the client
		/// script has a field to set before the next postback.
		/// </summary>
		private void proclaimmanage_mainAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}







	}
}
