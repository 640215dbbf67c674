/*
 * Collects the range and filter in the top frame and drives the edit_main frame. Page_Load writes
 * the vendor-category filter into Session["strWhere"] and runs the two-step picker dialogs.
 * Toolbar buttons set Session["Event"] and submit edit_main; for Query, WillPostValues first
 * checks the fields and builds the PostValue query string. edit_main reports back by resubmitting
 * this form with strTemp=EditSuccess or Temp=EditFault. These flags, together with stringTemp and
 * EditState in ViewState, decide which of Edit, Save and Query are allowed.
 */
namespace brametra.Quality.Purchasetask
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;

	/// <summary>
	/// edit_top 的摘要说明。
	/// </summary>
	public class edit_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartOddnumber;
		protected System.Web.UI.WebControls.TextBox txtRownumber1;
		protected System.Web.UI.WebControls.TextBox txtEndOddnumber;
		protected System.Web.UI.WebControls.TextBox txtRownumber2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Label Label1;
		protected Label Label2;
		protected Label Label3;
		protected Label Label4;
		protected Label Label5;
		protected Label Label6;
		protected Label Label7;
		protected RadioButtonList RadioButtonList1;


		/// <summary>
		/// Checks the fields in order and stops at the first error with an alert, a focus script
		/// and Session["Event"] cleared, which the Query handler reads as failure. The end date is
		/// required and must pass Convert.ToDateTime, and the end number is required with at most 9
		/// characters. The start date is optional but must parse and not be later than the end
		/// date. The start number may have at most 9 characters, and row numbers must fit Int16, so
		/// 40000 is rejected.
		/// </summary>
		private void WillPostValues()
		{
			if (txtEndDate.Text.Trim() =="")
			{				
				JSUtil.Alert(this,		"结束检验日期栏必须填入！");
				JSUtil.ExecuteStartup(this,		"document.all.txtEndDate.focus();");
				Session["Event"]=null;
				return ;
			}
			if (txtEndOddnumber.Text.Trim() =="")
			{
				JSUtil.Alert(this,		"结束检验单号必须填入！");
				JSUtil.ExecuteStartup(this,		"document.all.txtEndOddnumber.focus();");
				Session["Event"]=null;
				return ;
			}
			if (txtEndOddnumber.Text.ToString().Length>9)
			{
				JSUtil.Alert(this,		"结束检验单号长度超出！");
				JSUtil.ExecuteStartup(this,		"document.all.txtEndOddnumber.focus(); \n document.all.txtEndOddnumber.select();");
				Session["Event"]=null;
				return ;
			}
			try
			{
				Convert.ToDateTime(txtEndDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,		"结束检验日期类型出错！");
				JSUtil.ExecuteStartup(this,		"document.all.txtEndDate.focus(); \n document.all.txtEndDate.select();");
				Session["Event"]=null;
				return ;
			}

			if (txtStartDate.Text.Trim()!="")
			{
				try 
				{
					Convert.ToDateTime(txtStartDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,		"开始检验日期类型出错！");
					JSUtil.ExecuteStartup(this,		"document.all.txtStartDate.focus(); \n document.all.txtStartDate.select();");
					Session["Event"]=null;
					return ;
				}
				if (Convert.ToDateTime(txtStartDate.Text)>Convert.ToDateTime(txtEndDate.Text))
				{
					JSUtil.Alert(this,		"检验日期范围出错，请确认后重新输入！");
					JSUtil.ExecuteStartup(this,		"document.all.txtStartDate.focus(); \n document.all.txtStartDate.select();");
					Session["Event"]=null;
					return ;
				}
			}

			if (txtStartOddnumber.Text.Trim() !="")
			{				
				if (txtStartOddnumber.Text.ToString().Length>9)
				{
					JSUtil.Alert(this,		"开始检验单号长度超出！");
					JSUtil.ExecuteStartup(this,		"document.all.txtStartOddnumber.focus(); \n document.all.txtStartOddnumber.select();");
					Session["Event"]=null;
					return ;
				}

			}
			if (txtRownumber1.Text.Trim() !="")
			{				
				try 
				{
					Convert.ToInt16(txtRownumber1.Text);
				}
				catch
				{
					JSUtil.Alert(this,		"行号类型出错或长度超出范围");
					JSUtil.ExecuteStartup(this,		"document.all.txtRownumber1.focus(); \n document.all.txtRownumber1.select();");
					Session["Event"]=null;
					return ;
				}
			}
			if (txtRownumber2.Text.Trim() !="")
			{				
				try 
				{
					Convert.ToInt16(txtRownumber2.Text);
				}
				catch
				{
					JSUtil.Alert(this,		"行号类型出错或长度超出范围");
					JSUtil.ExecuteStartup(this,		"document.all.txtRownumber2.focus(); \n document.all.txtRownumber2.select();");
					Session["Event"]=null;
					return ;
				}
			}
			//能运行到这里，说明所有输入都正确了
			String[] PostValue = new String[6];
			// The order here is the index order ShowQueryResult reads: 0 start date, 1 end date, 2
			// start number, 3 end number, 4 start row, 5 end row.
			PostValue[0] = txtStartDate.Text;
			PostValue[1] = txtEndDate.Text;
			PostValue[2] = txtStartOddnumber.Text;
			PostValue[3] = txtEndOddnumber.Text;
			PostValue[4] = txtRownumber1.Text;
			PostValue[5] = txtRownumber2.Text;
			// The six values are joined with ';', URL-encoded into edit_main's action, and that
			// frame is then submitted. edit_main splits them back in the same order.
			if (PostValue[1]==""||PostValue[3]=="")
				JSUtil.ExecuteBlock(this,		"parent.frames[\"frame_main\"].edit_main.action=\"edit_main.aspx?PostValue={*null*}\";\n parent.frames[\"frame_main\"].edit_main.submit()");
			else
				JSUtil.ExecuteBlock(this,		"parent.frames[\"frame_main\"].edit_main.action=\"edit_main.aspx?PostValue="+Server.UrlEncode(PostValue[0]+";"+PostValue[1]+";"+PostValue[2]+";"+PostValue[3]+";"+PostValue[4]+";"+PostValue[5])+"\";\n parent.frames[\"frame_main\"].edit_main.submit()");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			// The filter is rebuilt on every request: the first radio item selects 厂商类别 'V' and
			// any other choice selects 'S'. edit_main picks it up from Session on its next
			// postback.
			if (RadioButtonList1.Items[0].Selected)
			{
				Session["strWhere"]="(质量检验_检验主表.厂商类别 = 'V')";
			}
			else
			{
				Session["strWhere"]="(质量检验_检验主表.厂商类别 = 'S')";
			}

			// edit_main sends EditSuccess or EditFault back in these parameters. They are kept in
			// ViewState for the toolbar logic, and the client action is reset so the next submit
			// does not carry them again.
			if (Request.QueryString["strTemp"]!=null && Request.QueryString["strTemp"].ToString()!="")
			{
				this.ViewState["strTemp"]=Request.QueryString["strTemp"];
				JSUtil.ExecuteBlock(this,		@"parent.frames[""frame_top""].edit_top.action=""edit_top.aspx""");
			}
			if (Request.QueryString["Temp"]!=null && Request.QueryString["Temp"].ToString()!="")
			{
				this.ViewState["Temp"]=Request.QueryString["Temp"];
				JSUtil.ExecuteBlock(this,		@"parent.frames[""frame_top""].edit_top.action=""edit_top.aspx""");
			}
			// Double-clicking a range field passes the field's kind to DataGridPro_OnDblClick. The
			// same kind strings are matched against HiddenCommon below.
			if (!IsPostBack )
			{				
				txtStartOddnumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始检验单号')");
				txtEndOddnumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束检验单号')");
				txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始检验日期')");
				txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束检验日期')");
			}

			// Second step of a picker: KindCommon holds the field chosen earlier. The Session key
			// checked is Date for kinds ending in 日期 and Oddnumber otherwise. Oddnumber is an
			// array of number then row, so picking a number also fills its row box. Both the
			// ViewState and Session entries are cleared so the value is applied only once.
			if (this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "Oddnumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "起始检验单号":
						txtStartOddnumber.Text = ((string[])Session["Oddnumber"])[0];
						txtRownumber1.Text = ((string[])Session["Oddnumber"])[1];
						this.ViewState["KindCommon"] = null ;
						Session["Oddnumber"] =null;
						break ;
					case "结束检验单号":
						txtEndOddnumber.Text = ((string[])Session["Oddnumber"])[0];
						txtRownumber2.Text = ((string[])Session["Oddnumber"])[1];
						this.ViewState["KindCommon"] = null ;
						Session["Oddnumber"] =null;
						break ;
					case "起始检验日期":
						txtStartDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] =null;
						Session["Date"] =null;
						break ;
					case "结束检验日期":
						txtEndDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] =null;
						Session["Date"] =null;
						break ;
				}
			
			}
			else
			{
				// First step: a posted HiddenCommon opens the calendar dialog for dates or
				// edit_choose.aspx for numbers, and records the kind for the next request.
				if (Request["HiddenCommon"]!=null&&Request["HiddenCommon"]!="")
				{
					switch(Request["HiddenCommon"])
					{
						case "起始检验日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"edit_top");
							this.ViewState["KindCommon"] = "起始检验日期";
							break ;
						case "结束检验日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"edit_top");
							this.ViewState["KindCommon"] = "结束检验日期";
							break ;
						case "起始检验单号":
						case "结束检验单号":
							JSUtil.OpenDialog(this,"edit_choose.aspx",460,520,"edit_top");
							this.ViewState["KindCommon"] = Request["HiddenCommon"];
							break ;

					}
				}
			}
			// HiddenCommon is cleared on the client with each response so a dialog is not opened
			// again on the next postback.
			JSUtil.ExecuteBlock(this,		"parent.frames[\"frame_top\"].edit_top.HiddenCommon.value=\"\"");
			// After EditFault, the Query button that was disabled when Edit was pressed is enabled
			// again.
			if (this.ViewState["Temp"]!=null && this.ViewState["Temp"].ToString()=="EditFault")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuery",true);
			}

		}

		#region Web Form Designer generated code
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
			this.PreRender += new System.EventHandler(this.edit_top_PreRender);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the text the sender's ToString returns.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{

				JSUtil.CloseWindow(this);
			}

			if (sender.ToString()=="ToolbarButton - btnQuery")
			{

				// Event is set before validation so WillPostValues can clear it to report failure.
				// On success, stringTemp marks that a query was made and the edit flags are reset.
				Session.Add("Event","Query");
				WillPostValues();
				if (Session["Event"]==null)
					return ;
				this.ViewState["stringTemp"]="EditDataBase";		
				this.ViewState["EditState"]=null;
				this.ViewState["strTemp"]=null;
				this.ViewState["Temp"]=null;
			}		
			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Edit goes ahead only after a query, with no EditFault and not already in edit
				// mode. It then asks edit_main to switch to inputs, disables Query, and clears
				// stringTemp so a second press falls through to the messages below.
				if (this.ViewState["stringTemp"]!=null && this.ViewState["stringTemp"].ToString()=="EditDataBase")
				{
					if (this.ViewState["Temp"]==null || this.ViewState["Temp"].ToString()!="EditFault")
					{
						if (this.ViewState["strTemp"]==null || this.ViewState["strTemp"].ToString()!="EditSuccess")
						{
							this.ViewState["EditState"]="EnableSave";
							Session.Add("Event","Edit");
							UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuery",false);
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
							this.ViewState["stringTemp"]=null;
							return ;
						}
					}
				}
				if (this.ViewState["strTemp"]!=null && this.ViewState["strTemp"].ToString()=="EditSuccess")
				{
					JSUtil.Alert(this,			"此时已在修改状态");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuery",false);
					return ;
				}
				JSUtil.Alert(this,			"此时没有记录需要修改");

			}
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				// Save is allowed while EditState or EditSuccess marks edit mode and no EditFault
				// was reported. It restores stringTemp so Edit works on the refreshed list, and it
				// enables Query again.
				if ((this.ViewState["EditState"]!=null && this.ViewState["EditState"].ToString()=="EnableSave")||(this.ViewState["strTemp"]!=null && this.ViewState["strTemp"].ToString()=="EditSuccess"))
				{
					if (this.ViewState["Temp"]==null || this.ViewState["Temp"].ToString()!="EditFault")
					{
						Session.Add("Event","Save");
						this.ViewState["stringTemp"]="EditDataBase";
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuery",true);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
						this.ViewState["EditState"]=null;
						this.ViewState["strTemp"]=null;
						this.ViewState["Temp"]=null;
						return ;
					}
				}
				JSUtil.Alert(this,			"无任何需要保存的资料！");			

			}			

			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for first as a file under the application's help folder and then
				// through DBUtil. An alert is shown when neither has it.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Purchasetask\\edit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/Quality/Purchasetask/edit.htm",250);
				}
					//是否存在数据库里
				else if(DBUtil.IsHelpExists("Quality/Purchasetask/edit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=Quality/Purchasetask/edit.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}

			}



		}


		/// <summary>
		/// Registers HiddenCommon again with the posted value so the form keeps the field on every
		/// render.
		/// </summary>
		private void edit_top_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
