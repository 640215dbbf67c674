/*
 * Serves the toolbar frame of a multi-frame editing screen: each click is matched by the sender's
 * string form and answered with client script that acts on sibling frames. Exit replaces the whole
 * window with lockplan.aspx, Query opens the lockplan2_query dialog, and Help opens a static help
 * file or a database-backed help page. GiveUp, Edit and Save store the action under the Event
 * session key, then post the main frame's form to lockplan2_main.aspx, so the action reaches that
 * request through session. Edit and Save first check the main form in the browser and, if it
 * fails, submit the hidden frame's form instead.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// lockplan2_top.
	/// </summary>
	public class lockplan2_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// myMouse1 and myMouse2 are client functions in the markup; enter, move and down share
			// one handler.
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");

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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart only by comparing sender.ToString() with "ToolbarButton - "
			// plus the button id, so a renamed button in the markup silently matches no branch.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// parent.top.top is the topmost window, so the whole frame set is replaced.
				JSUtil.ExecuteBlock(this,"parent.top.top.location = 'lockplan.aspx'");
				return;
			
			}

			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				// Opens a 340 by 240 dialog; the last argument refers to the lockplan2_left form
				// in the left frame.
				JSUtil.OpenDialog(this,"lockplan2_query.aspx",340,240,"parent.frames[\"frame_left\"].lockplan2_left");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// MapPath gives the physical application folder, so the file is looked for on disk
				// with backslashes, while the browser URL below uses forward slashes.
				string sHelpFile = this.Server.MapPath(this.Request.ApplicationPath) + "\\help\\Purchase\\Order\\lockplan2.htm";
				if(System.IO.File.Exists(sHelpFile))
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/help/Purchase/Order/lockplan2.htm",250);
				}
				else
				{
					// When no file exists on disk, help stored in the database is tried, and
					// failing that, an alert shows a stock message looked up by number.
					if(DBUtil.IsHelpExists("Purchase/Order/lockplan2.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/lockplan2.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				// Session.Add overwrites any earlier Event value, so the last button pressed wins.
				Session.Add("Event","GiveUp");
				// The action is set before the submit so that the post goes to lockplan2_main.aspx
				// itself.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].lockplan2_main.action=\"lockplan2_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan2_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Event is set on the server before the browser check runs, so it stays "Edit"
				// even when the script refuses the edit.
				Session.Add("Event","Edit");
				
				string scriptString = "<script language=javascript>";	
				// The disabled state of txtPrePrefix serves as the edit-mode flag: enabled means
				// the main form is already being edited.
				scriptString+= "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtPrePrefix.disabled==false)\n ";   
				// On refusal the hidden frame's form is posted instead of the main one, so the
				// main form keeps what was typed.
				scriptString+= " {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";
				scriptString+= "else \n";
				// An empty txtMaterialNum means no record has been picked yet.
				scriptString+= "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtMaterialNum.value=='')\n ";   
				scriptString+= " {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";
				scriptString+= "else \n";
				scriptString+= " {  parent.frames[\"frame_main\"].lockplan2_main.action=\"lockplan2_main.aspx\";\n ";
				scriptString+= "   parent.frames[\"frame_main\"].lockplan2_main.submit();}\n";
				scriptString+= "</script>";
				
				// The time in the key gives each click its own registration.
				this.RegisterStartupScript("edit1"+System.DateTime.Now.ToString(),scriptString);		
				
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				
				string scriptString1 = "<script language=javascript>";	
				// The reverse of the Edit check: saving is refused unless the form is in edit
				// mode.
				scriptString1+= "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtPrePrefix.disabled==true)\n ";   
				scriptString1+= " { alert('请先修改！');parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";
				
				scriptString1+= "else \n";
				// Required fields are checked in a fixed else-if chain, so only the first empty
				// one gets a message and focus per click; adding a field means adding another else
				// link.
				scriptString1+= "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtOrderNum.value==\"\")\n ";   
				scriptString1+= " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan2_main.document.all.txtOrderNum.focus();parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";

				scriptString1+= "else \n";
				scriptString1+= "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtOrderRow.value==\"\")\n ";   
				scriptString1+= " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan2_main.document.all.txtOrderRow.focus();parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";

						
				scriptString1 += "else \n";
				scriptString1 += "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtAuditingDate.value==\"\")\n ";   
				scriptString1 += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan2_main.document.all.txtAuditingDate.focus();parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";

				scriptString1 += "else \n";
				scriptString1 += "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtProvider.value==\"\")\n ";   
				scriptString1 += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan2_main.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";

				scriptString1 += "else \n";
				scriptString1 += "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtCurrency.value==\"\")\n ";   
				scriptString1 += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan2_main.document.all.txtCurrency.focus();parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";

				scriptString1 += "else \n";
				scriptString1 += "if(parent.frames[\"frame_main\"].lockplan2_main.document.all.txtStockQuantity.value==\"\")\n ";   
				scriptString1 += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan2_main.document.all.txtStockQuantity.focus();parent.frames[\"frame_hidden\"].lockplan2_hidden.submit();}\n";
				scriptString1+= "else \n";
				// Only when every field is filled does the main form post.
				scriptString1+= "{ parent.frames[\"frame_main\"].lockplan2_main.action=\"lockplan2_main.aspx\";parent.frames[\"frame_main\"].lockplan2_main.submit();}\n";
				scriptString1+= "</script>";
				
				this.RegisterStartupScript("save1"+System.DateTime.Now.ToString(),scriptString1);
				return;
			}
		}

	}
}
