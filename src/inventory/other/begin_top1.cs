/*
 * Query bar for opening-stock records. The user picks a depot, year and month, and the toolbar
 * then loads the list, add or edit page into the main frame. createTerm checks these inputs and
 * stores the depot code, year, month and a WHERE clause in Session for those pages. Depot picking
 * goes through a hidden field: a double click sets HiddenCommon and posts back, the page opens the
 * depot dialog and notes in ViewState which box awaits a result, and the next load copies
 * Session["thingNumber"] into that box. During add or edit, the main toolbar is swapped for a
 * save/cancel toolbar.
 */
namespace brametra.inventory.other
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class begin_top1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{ 
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!Page.IsPostBack)
			{
				// Defaults to the current year and month on the first load.
				txtYear.Text=System.DateTime.Now.Year.ToString();
				txtMonth.Text=System.DateTime.Now.Month.ToString();
				txtDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('仓库编号');");
			}

			// A ViewState marker means a dialog was opened on an earlier request and its result is
			// now in Session["thingNumber"], expected here as a string array of code and name.
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "仓库编号":
						// Shows "code.name", for example {"D01","Main"} gives "D01.Main";
						// createTerm later cuts at the first dot to get the code back.
						txtDepot.Text=((string[])Session["thingNumber"])[0]+"."+((string[])Session["thingNumber"])[1];
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
					// 选择仓库
					case "仓库编号":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",440,450,"begin_top");
						// Remembered so that the load after the dialog closes knows which box the
						// result belongs to.
						this.ViewState["KindCommon"]="仓库编号";
						break;
				}
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// When another page sets AddSaveMiss or EditSaveMiss, the matching save/cancel
					// toolbar replaces the main one again.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
				}
			}
			// Clears the hidden field in the browser so the same request is not repeated on the
			// next postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");	

		}

		//是否为有效的仓库编号
		private bool WhetherDepot()
		{
			if(txtDepot.Text!="")
			{
				// The code is accepted only if the current user's employee number is in the
				// depot's comma-separated 负责人 list. Wrapping both sides in commas stops partial
				// matches: ",12,3," matches ",3," but not ",1,".
				string strSql="SELECT 仓库名称  FROM 仓储库存_仓库编号  WHERE (仓库编号 = '"+txtDepot.Text.Replace("'","''")+"')";
				strSql += " and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')+',%')";
				DBZenberia dbhexie=new DBZenberia();
				if(dbhexie.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					txtDepot.Text="";
					JSUtil.Alert(this,"你输入的仓库编号不存在或者你无使用权限！");
					return false;
				}
				else
				{
					// Appends the depot name so the box shows "code.name".
					txtDepot.Text+="."+dbhexie.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
				}

				return true;
			}
			// An empty box counts as invalid, so txtDepot_TextChanged clears it.
			return false;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 对于 ASP.NET Web 窗体设计器是必需的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法这一 - 不要使用
		/// 代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtDepot.TextChanged += new System.EventHandler(this.txtDepot_TextChanged);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.begin_top1_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				 JSUtil.CloseWindow(this);	
				 return;
			}
			

			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				if(!createTerm())
				{
					return;
				}
				// The list page reads the Session values that createTerm has just set.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_main.aspx\"");
				return;
			}
			
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				if(!createTerm())
				{
					return;
				}
				if(ViewState["strSqlWhere"]==null)//增加但没查询
				{
					return;
				}
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				Session["strSqlWhere"]=ViewState["strSqlWhere"];

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_add.aspx\"");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				if(!createTerm())
				{
					return;
				}
				// Editing also needs a row picked on the list page, held in Session["Selection"].
				if(ViewState["strSqlWhere"]==null||Session["Selection"]==null)//没有修改条件
				{
					return;
				}
				Toolbar1.Visible=false;
				ToolbarEdit.Visible=true;

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_edit.aspx\"");
				return;
				
			}

            if (sender.ToString() == "ToolbarButton - btnHelp")
			{
                // A static help page under the application path is used first; otherwise the help
                // registered for this page is opened, or an alert is shown if there is none.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\other\\begin.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/other/begin.htm",250);
					return;
				}

				// 打开新帮助系统
				if(DBUtil.IsHelpExists("inventory/other/begin.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/other/begin.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}

            }
		}


		private bool createTerm()
		{
			// 仓库编号
			if(txtDepot.Text=="")
			{
				JSUtil.Alert(this,"仓库编号没用输入！");
				return false;
			}
			// 年
			if(txtYear.Text.Length!=4)
			{
				JSUtil.Alert(this,"输入年份出错！");
				return false;
			}
			try
			{
				// The year must be four characters that parse as a 16-bit integer; "abcd" passes
				// the length check but fails here.
				System.Convert.ToInt16(txtYear.Text);
			}
			catch
			{
                JSUtil.Alert(this, "输入年份出错！");
				return false;
			}

			// 月
			int month;
			if(txtMonth.Text!="")
			{
				try
				{
					// The month must parse and fall within 1 to 12; an empty box gets its own
					// message.
					month=System.Convert.ToInt16(txtMonth.Text);
					if(month<1||month>12)
					{
						JSUtil.Alert(this,"输入月份出错！");
						return false;
					}
				}
				catch
				{
                    JSUtil.Alert(this, "输入月份出错！");
					return false;
				}
			}
			else
			{
				JSUtil.Alert(this,"月份没有输入！");
				return false;
			}


			string strSqlWhere;
			// Only the code before the first dot is used, so "D01.Main" gives D01; year and month
			// are inserted as typed once they pass the checks above.
			strSqlWhere="仓储库存_期初设置.仓库编号='"+((txtDepot.Text.IndexOf(".")==-1)?txtDepot.Text:txtDepot.Text.Substring(0,txtDepot.Text.IndexOf("."))).Replace("'","''")+"' and  年="+txtYear.Text+" and  月="+txtMonth.Text;
			ViewState["strSqlWhere"]=strSqlWhere;

			Session["strDepot"]=(txtDepot.Text.IndexOf(".")==-1)?txtDepot.Text:txtDepot.Text.Substring(0,txtDepot.Text.IndexOf("."));
			Session["Year"]=txtYear.Text;
			Session["Month"]=txtMonth.Text;
			// These Session keys are what the main-frame pages read.
			Session["strSqlWhere"]=strSqlWhere;
			return true;
		}

		private void txtDepot_TextChanged(object sender, System.EventArgs e)
		{
			if(!WhetherDepot())
			{
				txtDepot.Text="";
			}
		}

		private void begin_top1_PreRender(object sender, System.EventArgs e)
		{
            // Emits HiddenCommon again with the posted value so the browser script finds the field
            // on every render.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_main.aspx\"");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				// This frame only sets the event and resubmits the add page, which does the
				// saving.
				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].begin_add");
				return;
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_main.aspx\"");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].begin_edit");
				return;
			}
		}
	}
}
