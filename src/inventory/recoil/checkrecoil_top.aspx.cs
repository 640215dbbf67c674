/*
 * Builds a period filter in a top frame and pushes it into the sibling frame "frame_main", whose
 * form it then submits. The filter uses year, month, a starting depot and a starting material.
 * Depot and material are picked in a two-post round trip. First, client script fills HiddenCommon
 * and posts back, and Page_Load opens the matching chooser and stores the kind in ViewState. On a
 * later load, the chosen value is copied out of Session["thingNumber"]. The Edit toolbar swaps in
 * OK/Quit, and every edit step leaves a command in Session["Event"].
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// checkrecoil_top 的摘要说明。
	/// </summary>
	public class checkrecoil_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtThing;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected System.Web.UI.WebControls.Label Label3;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request with no logged-in uid is sent to the login page, and Response.End stops
			// all later steps.
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
				return;
			}	

			if( !Page.IsPostBack )
			{		
				// These kind strings come back in HiddenCommon, so they must match the case labels
				// used further down.
				txtDepot.Attributes.Add( "OnDblClick", "DataGridPro_OnDblClick('仓库编号')" );
				txtThing.Attributes.Add( "OnDblClick", "DataGridPro_OnDblClick('物料编号')" );
				// On first load the period defaults to the current year and month.
				txtYear.Text=System.DateTime.Now.Year.ToString();
				txtMonth.Text=System.DateTime.Now.Month.ToString();
				// Drops any filter an earlier chooser left in the session.
				Session["strWhere"]=null;
			}
			
			// Second half of the round trip: it runs only when a kind was stored on an earlier
			// post and the dialog has since set the session value. The depot result is a string
			// array and only element 0 is used. Both markers are cleared so the value is applied
			// once.
			if ( ViewState["KindCommon"] != null && Session["thingNumber"] != null )  //物料编号
			{
				switch ( ((string)ViewState["KindCommon"]) )
				{
					case "仓库编号":	
						txtDepot.Text =((string[])Session["thingNumber"])[0];
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					case "物料编号":
						txtThing.Text = Session["thingNumber"].ToString();
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
				}
			}
			else if( Request["HiddenCommon"] != null && Request["HiddenCommon"] != "" )
			{
				// First half of the round trip: open the chooser named by HiddenCommon and
				// remember that kind for the next load.
				switch ( Request["HiddenCommon"] )
				{
					case "仓库编号":							
						JSUtil.OpenDialog( this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "checkrecoil_top" );
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "物料编号":
						// Before the material chooser opens, the session filter is set to rows
						// with 库存='S' whose 物料编号 has a 使用状态 other than 4.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog( this, "../Purchase/goodsNumber_choose.aspx", 580, 500, "checkrecoil_top" );
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
				}
			}
			
			// Runs on every response and blanks HiddenCommon in the browser, so the next postback
			// does not reopen the same chooser.
			JSUtil.ExecuteBlock( this, "parent.frames[\"frame_top\"].checkrecoil_top.HiddenCommon.value=\"\"" );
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.checkrecoil_top_PreRender);

		}
		#endregion
	
		
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so these strings must match
			// the toolbar items exactly.
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow( this );
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnQuery" )
			{
				// Year and month must be non-blank and parse as integers. A bad value is blanked
				// and the query is dropped.
				if (txtYear.Text.Trim() == "")
				{
					JSUtil.Alert( this, "年份不能为空！" );
					return;
				}
				try
				{
					int.Parse(txtYear.Text);
				}
				catch
				{
					JSUtil.Alert(this,"年份类型不对！");
					txtYear.Text="";
					return;
				}

				if (txtMonth.Text.Trim() == "")
				{
					JSUtil.Alert( this, "月份不能为空！" );
					return;
				}
				try
				{
					int.Parse(txtMonth.Text);
				}
				catch
				{
					JSUtil.Alert(this,"月份类型不对！");
					txtMonth.Text="";
					return;
				}
				
				
				// Example: month 3, depot A01 and a blank material give "... and 月=3 and 仓库编号
				// >='A01' and 物料编号 >=''". A blank code therefore matches every code, and quotes
				// are doubled to stay inside the literals.
				string strWhere = "  年="+txtYear.Text;
				strWhere=strWhere+"  and  月="+txtMonth.Text;
				strWhere=strWhere+"  and  仓库编号 >='"+txtDepot.Text.Replace("'","''")+"'";
				strWhere=strWhere+" and  物料编号 >='"+txtThing.Text.Replace("'","''")+"'";
				

				// Writes the clause into the strWhere field of the main frame's form and submits
				// that form.
				JSUtil.ExecuteBlock( this, "parent.frames[\"frame_main\"].document.all.strWhere.value=\"" + 
					strWhere + "\" ; parent.frames[\"frame_main\"].document.forms[0].submit()" );
			
				return;
			}

			// The toolbars swap and Session["Event"] becomes "Edit" before validation runs, so a
			// rejected year or month still leaves the edit toolbar showing.
			if ( sender.ToString() == "ToolbarButton - btnEdit" ) 
			{					
				Toolbar1.Visible = false;
				ToolbarEdit.Visible = true;

				Session["Event"] = "Edit";
				if (txtYear.Text.Trim() == "")
				{
					JSUtil.Alert( this, "年份不能为空！" );
					return;
				}
				try
				{
					int.Parse(txtYear.Text);
				}
				catch
				{
					JSUtil.Alert(this,"年份类型不对！");
					txtYear.Text="";
					return;
				}

				if (txtMonth.Text.Trim() == "")
				{
					JSUtil.Alert( this, "月份不能为空！" );
					return;
				}
				try
				{
					int.Parse(txtMonth.Text);
				}
				catch
				{
					JSUtil.Alert(this,"月份类型不对！");
					txtMonth.Text="";
					return;
				}
				
				
				string strWhere = "  年="+txtYear.Text;
				strWhere=strWhere+"  and  月="+txtMonth.Text;
				strWhere=strWhere+"  and  仓库编号 >='"+txtDepot.Text.Replace("'","''")+"'";
				strWhere=strWhere+" and  物料编号 >='"+txtThing.Text.Replace("'","''")+"'";
				// Unlike a plain query, edit mode also keeps the clause in Session["strWhere"].
				Session.Add("strWhere",strWhere);
				JSUtil.ExecuteBlock( this, "parent.frames[\"frame_main\"].document.all.strWhere.value=\"" + 
					 strWhere + "\";  parent.frames[\"frame_main\"].document.forms[0].submit()" );
		
				return;
			}
			
			if( sender.ToString() == "ToolbarButton - btnHelp" )
			{
				//打开在线帮助
				if( File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\recoil\\checkrecoil.htm") )
				{
					JSUtil.OpenIEWindowRight( this, "../../help/inventory/recoil/checkrecoil.htm" , 250);
				}
				else if( DBUtil.IsHelpExists("inventory/recoil/checkrecoil.aspx") )
				{
					JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/checkrecoil.aspx" , 250);
				}
				else
				{
					JSUtil.Alert( this, "帮助不存在！" );
				}
			}
		}
		

		private void checkrecoil_top_PreRender(object sender, System.EventArgs e)
		{
			// Echoes the posted HiddenCommon as a hidden field, so the client script has a field
			// to reset and the next post can carry a kind.
			RegisterHiddenField( "HiddenCommon", Request["HiddenCommon"] );
		}
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// OK and Quit both restore the query toolbar and submit the main frame's form. Only
			// Session["Event"], set to "Save" or "Cancel", differs between them.
			if( sender.ToString() == "ToolbarButton - btnOK" )
			{						
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;

				Session["Event"] = "Save";
				JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].checkrecoil_main" );
			}
			if( sender.ToString() == "ToolbarButton - btnQuit" )
			{					
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;

				Session["Event"] = "Cancel";
				JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].checkrecoil_main" );
			}

		}
	}
}
