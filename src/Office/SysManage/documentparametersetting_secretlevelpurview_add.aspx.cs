/*
 * Adds or edits one record of 协同办公_密级权限 in a dialog, or shows it read-only. Session["strMatter"]
 * asks for a read-only view of an ID and Session["Event"] carries the ID to edit; both move into
 * ViewState and are cleared. The permission boxes fill through a round trip: a posted HiddenCommon
 * opens the employee picker, and the next postback copies Session["thingNumber"] into the chosen
 * box. OK validates the account lists, updates or inserts with a parameterised command, sets
 * Session["Event"] to "ShowAll" and closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Office.SysManage
{
	public class documentparametersetting_secretlevelpurview_add :  System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox txtSecertName;
		protected System.Web.UI.WebControls.TextBox txtSecretDescription;
		protected System.Web.UI.WebControls.TextBox txtContentPurview;
		protected System.Web.UI.WebControls.TextBox txtTitlePurview;
		protected System.Web.UI.WebControls.Label Label6;

        //数据库打开语句
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//================================================================
		//公用方法  开始
		//================================================================
	
		#region"查询公用方法"
		private void TextBoxes_Query(string strID)
		{
			//使不能修改
            DropDownList1.Enabled=false;
			// Locks every input and greys the text boxes so the record is shown read-only; the OK
			// button is disabled separately in Page_Load.
			txtSecertName.ReadOnly=true;
			txtSecertName.BackColor=Color.Silver;
			txtSecretDescription.ReadOnly=true;
			txtSecretDescription.BackColor=Color.Silver;
			txtContentPurview.ReadOnly=true;
			txtContentPurview.BackColor=Color.Silver;
			txtTitlePurview.ReadOnly=true;
			txtTitlePurview.BackColor=Color.Silver;							
			//
			string strSQL="select 密级序号 as 序号,密级级别 as 级别,密级名称,密级说明,阅读内容权限,查看标题权限";
			strSQL=strSQL+" from 协同办公_密级权限 ";
			strSQL=strSQL+" where 密级序号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSQL,"协同办公_密级权限");
			DataTable dt=DB.theDataSet.Tables["协同办公_密级权限"];
            // Levels map to dropdown positions: level 1 selects item 0 and level 3 selects item 2,
            // so the items must be in level order starting at 1.
            DropDownList1.Items[int.Parse(dt.Rows[0]["级别"].ToString().Trim())-1].Selected=true;
			txtSecertName.Text=dt.Rows[0]["密级名称"].ToString();
			txtSecretDescription.Text=dt.Rows[0]["密级说明"].ToString();
			txtContentPurview.Text=dt.Rows[0]["阅读内容权限"].ToString();
			txtTitlePurview.Text=dt.Rows[0]["查看标题权限"].ToString();
			
		}
		#endregion
		//----------------------------------------------------------------
		//----------------------------------------------------------------
		#region"初始化方法"
		private void TextBoxes_Init(string strID)
		{
			//设置修改记录时的数据显示
			string strSQL="select 密级序号 as 序号,密级级别 as 级别,密级名称,密级说明,阅读内容权限,查看标题权限";
			strSQL=strSQL+" from 协同办公_密级权限 ";
			strSQL=strSQL+" where 密级序号='"+strID.Replace("'","''")+"'";
			
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSQL,"协同办公_密级权限");
			DataTable dt=DB.theDataSet.Tables["协同办公_密级权限"];			
			DropDownList1.Items[int.Parse(dt.Rows[0]["级别"].ToString().Trim())-1].Selected=true;
			txtSecertName.Text=dt.Rows[0]["密级名称"].ToString();
			txtSecretDescription.Text=dt.Rows[0]["密级说明"].ToString();
			txtContentPurview.Text=dt.Rows[0]["阅读内容权限"].ToString();
			txtTitlePurview.Text=dt.Rows[0]["查看标题权限"].ToString();	
		}
		#endregion
        //----------------------------------------------------------------
		//================================================================
		//公用方法   结束
		//================================================================

        //=========================================================
        //载入处理
        //初始化工具栏按钮状态
        //=========================================================
        private void Page_Load(object sender, System.EventArgs e)
        {            
			//判断用户是否已经登陆
			if(Session["uid"]==null || Session["uid"].ToString() =="")
			{
				//请重新登录
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				// Passes the box's kind to the client function TextBoxes_OnDblClick; the same kind
				// strings are matched against HiddenCommon further down.
				txtContentPurview.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('阅读内容权限')");
				txtTitlePurview.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('查看标题权限')");
			}
			//撤消修改授权记录
			if (Session["strMatter"]!= null)
			{
				//先保存一下，供确认存储时使用，由于官方工具栏的FOOT状态改变后按钮属性无法保存，所以
				//用这种方法保存
				ViewState["strMatter"]=Session["strMatter"].ToString();
				
				// Clearing the session key makes the read-only request apply to this dialog only,
				// while ViewState keeps it for this page's own postbacks.
				Session["strMatter"]=null;//清除撤消按钮状态
				
				//初始化工具栏按钮状态
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				TextBoxes_Query(ViewState["strMatter"].ToString());
			}
			else
			{
				//初始化工具栏按钮状态
				UIUtil.EnableToolbarButton(Toolbar1,"确定",ViewState["strMatter"] == null);
			}
			//响应编辑栏的消息向主窗体传递值
			if( Session["Event"]!= null )
			{
				// Here Session["Event"] carries the ID of the record to edit; storing it in
				// ViewState["SelectionNumber"] makes the OK handler update instead of insert.
				ViewState["SelectionNumber"]=Session["Event"].ToString();
				Session["Event"] = null;//清除编辑消息
				TextBoxes_Init(ViewState["SelectionNumber"].ToString());
			}
			//响应选择员工编号返回值
			string[] matter;
			
			// Second half of the picker round trip: the kind stored when the picker was opened
			// selects which box gets the returned accounts, joined with commas, e.g. {"u1","u2"}
			// gives "u1,u2". Both keys are cleared so the values are applied once.
			if (ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				matter = (string []) Session["thingNumber"];                
				switch(ViewState["KindCommon"].ToString())
				{
					case  "阅读内容权限":
						txtContentPurview.Text = matter[0]; //返回的值,返回的值为:用户帐号
						for (int i = 1; i <= matter.GetUpperBound(0); i++)
						{
							txtContentPurview.Text = txtContentPurview.Text + "," + matter[i];	//返回的值,返回的值为:用户帐号
						}
						ViewState["KindCommon"] = null;
						Session["thingNumber"]=null;
						break;
					case  "查看标题权限":
						txtTitlePurview.Text = matter[0];  //返回的值
						for (int i = 1; i <= matter.GetUpperBound(0); i++)
						{
							txtTitlePurview.Text = txtTitlePurview.Text + "," + matter[i];	//返回的值
						}
						ViewState["KindCommon"] = null;
						Session["thingNumber"]=null;
						break;
				}
			}
				//打开选择对话框
			else if(Request["HiddenCommon"] !=null && Request["HiddenCommon"]!="")
			{
				// First half of the round trip: opens the employee picker for the kind posted in
				// HiddenCommon and remembers that kind for the postback that follows.
				switch(Request["HiddenCommon"])
				{
					case  "阅读内容权限":
                        JSUtil.OpenDialog(this, "../../CommonUtility/ygUtility/employeenumber.htm", 420, 520, "documentparametersetting_secretlevelpurview_add");
						ViewState["KindCommon"]="阅读内容权限";
						break;
					case  "查看标题权限":
                        JSUtil.OpenDialog(this, "../../CommonUtility/ygUtility/employeenumber.htm", 420, 520, "documentparametersetting_secretlevelpurview_add");
						ViewState["KindCommon"]="查看标题权限";
						break;
				}
			}
			//清除隐藏字段
            JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].documentparametersetting_secretlevelpurview_add.HiddenCommon.value=\"\"");
        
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
			this.PreRender += new System.EventHandler(this.documentparametersetting_secretlevelpurview_add_PreRender);
		}
		#endregion

		/// <summary>
		/// Tells the buttons apart by the text of sender.ToString(), so the comparisons depend on
		/// the button IDs btnCancel and btnOK.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//取消按钮
			if(sender.ToString()=="ToolbarButton - btnCancel") 
			{
                JSUtil.CloseWindow(this);
			}
			//确定按钮
			else if (sender.ToString()=="ToolbarButton - btnOK")
            {
				// The name is the only required field; a blank name stops the save and puts focus
				// on the box after a short delay.
				if (txtSecertName.Text.Trim()=="")
				{
                    JSUtil.Alert(this, "密级名称不能为空，请输入！");
                    JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtSecertName.focus()\",200)");
					return;
				}
				//如果阅读内容权限不为空，则看用户帐号是否存在。
				if (txtContentPurview.Text.Trim()!="")
				{
					// The list is checked pairwise for repeats, e.g. "a,b,a" stops at i=0, j=2,
					// and then each account must exist in 基础信息_员工编号; the first problem found
					// alerts, focuses the box and ends the save.
					string[] strT =txtContentPurview.Text.Trim().Split(new char[] {','});
					for (int i=0;i<=strT.GetUpperBound(0);i++)
					{   
						//看输入的员工编号是否有重复
						for (int j=(i+1);j<=strT.GetUpperBound(0);j++)
						{
							if (strT[i]==strT[j])
							{
								JSUtil.Alert(this, "用户帐号" +strT[i]+"重复！" );
								JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtContentPurview.focus()\",200)");
								return;
							}
						}
                    
						//看用户帐号是否存在
						string strSQL=" select * from 基础信息_员工编号 where 用户帐号='"+ strT[i].Trim().Replace("'","''") + "'";
						DBZenberia DB=new DBZenberia();
						if (DB.ExecuteSelectCommand(strSQL,"基础信息_员工编号")<1)
						{
							JSUtil.Alert(this, "用户帐号 "+strT[i]+" 不存在，请确认！" );
							JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtContentPurview.focus()\",200)");
							return;
						}
					}
				}
				//如果阅读标题权限不为空，则看用户帐号是否存在。
				if (txtTitlePurview.Text.Trim()!="")
				{
					// Same checks as for the content list, applied to the title list.
					string[] strT =txtTitlePurview.Text.Trim().Split(new char[] {','});
					for (int i=0;i<=strT.GetUpperBound(0);i++)
					{   
						//看输入的员工编号是否有重复
						for (int j=(i+1);j<=strT.GetUpperBound(0);j++)
						{
							if (strT[i]==strT[j])
							{
								JSUtil.Alert(this, "用户帐号" +strT[i]+"重复！" );
								JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtTitlePurview.focus()\",200)");
								return;
							}
						}
                    
						//看员工编号是否存在存在
						string strSQL=" select * from 基础信息_员工编号 where 用户帐号='"+ strT[i].Trim().Replace("'","''") + "'";
						DBZenberia DB=new DBZenberia();
						if (DB.ExecuteSelectCommand(strSQL,"基础信息_员工编号")<1)
						{
							JSUtil.Alert(this, "用户帐号 "+strT[i]+" 不存在，请确认！" );
							JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtTitlePurview.focus()\",200)");
							return;
						}
					}
				}
				
				//增加记录
                SqlCommand sqlcommand1 = new SqlCommand();
                sqlcommand1.Connection = sqlConnection1;
				//打开数据库
				sqlConnection1.Open();
				
                // A non-empty SelectionNumber means edit mode, set from Session["Event"] in
                // Page_Load; otherwise a new record is inserted.
                if (ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")//修改该模块的信息循
                {
                    sqlcommand1.CommandText = "update  协同办公_密级权限 set 密级级别=@Level , 密级名称=@Name , 阅读内容权限=@ContentPurview , 查看标题权限=@TitlePurview , 密级说明=@Description  where 密级序号=@ID";
                    // The level is parsed from the selected item's text, so every dropdown item
                    // text must be an integer.
                    sqlcommand1.Parameters.Add("@Level", int.Parse(DropDownList1.SelectedItem.Text.Trim()));
                    sqlcommand1.Parameters.Add("@Name", txtSecertName.Text.Trim());
                    sqlcommand1.Parameters.Add("@ContentPurview", txtContentPurview.Text.Trim());
                    sqlcommand1.Parameters.Add("@TitlePurview", txtTitlePurview.Text.Trim());
                    sqlcommand1.Parameters.Add("@Description", txtSecretDescription.Text.Trim());
                    // The key is passed as an int here, while the insert path passes it as a
                    // string.
                    sqlcommand1.Parameters.Add("@ID", int.Parse(ViewState["SelectionNumber"].ToString()));
                    try
                    {
                        sqlcommand1.ExecuteNonQuery();
                    }
                    catch (Exception exc)
                    {
                        // On failure the connection is closed and the dialog stays open with the
                        // error shown, so the user can try again.
                        sqlConnection1.Close();
                        JSUtil.Alert(this, "更改协同办公_密级权限记录出错，出错原因为：" + exc.Message.ToString());
                        return;
                    }
                }
                else//新增加的
                {
                    // A new ID is the largest numeric 密级序号 plus one: an empty table gives 0, so
                    // the first record gets "1", and existing 1, 2 and 7 give "8".
                    sqlcommand1.CommandText = "select isnull(max(cast(密级序号 as int)),0) from 协同办公_密级权限";
                    int maxcount = (Int32)sqlcommand1.ExecuteScalar();//取得当前最大序号		
                    sqlcommand1.CommandText = "insert into 协同办公_密级权限(密级序号,密级级别,密级名称,阅读内容权限,查看标题权限,密级说明)values(@ID,@Level,@Name,@ContentPurview,@TitlePurview,@Description)";
                    sqlcommand1.Parameters.Add("@ID", (maxcount + 1).ToString());
                    sqlcommand1.Parameters.Add("@Level", int.Parse(DropDownList1.SelectedItem.Text.Trim()));
                    sqlcommand1.Parameters.Add("@Name", txtSecertName.Text.Trim());
                    sqlcommand1.Parameters.Add("@ContentPurview", txtContentPurview.Text.Trim());
                    sqlcommand1.Parameters.Add("@TitlePurview", txtTitlePurview.Text.Trim());
                    sqlcommand1.Parameters.Add("@Description", txtSecretDescription.Text.Trim());
                    try
                    {
                        sqlcommand1.ExecuteNonQuery();
                    }
                    catch (Exception exc)
                    {
                        sqlConnection1.Close();
                        JSUtil.Alert(this, "保存协同办公_密级权限记录出错，出错原因为：" + exc.Message.ToString());
                        return;
                    }
                }
				sqlConnection1.Close();// 断开数据连接
				// Leaves a ShowAll message in Session["Event"] for a listing page to act on;
				// returnValue "SubmitForm" is handed back to the window that opened the dialog.
				Session["Event"]= "ShowAll";
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
				// Clearing the ID ends edit mode for any later postback of this page instance.
				ViewState["SelectionNumber"]=null;

			}
		}

		/// <summary>
		/// Registers HiddenCommon again with the value just posted, so the field is present in
		/// every rendered page; Page_Load also sends script that sets it back to empty on the
		/// client.
		/// </summary>
		private void documentparametersetting_secretlevelpurview_add_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		
	}
}
