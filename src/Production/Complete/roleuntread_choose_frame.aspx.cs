/*
 * Collects a begin and an end production number and returns them as Session["strData"]. A
 * double-click on either text box arrives as db=true, with txtdb naming the box. OnDBClick opens
 * the order-picking dialog and records that box in ViewState["no"], 1 for begin and 2 for end.
 * When Session["ProductionID"] appears on a later load, that box is filled and both markers are
 * cleared.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Production.Complete
{
	/// <summary>
	/// roleuntread_choose_frame 的摘要说明。
	/// </summary>
	public class roleuntread_choose_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox bgProduceID;
		protected System.Web.UI.WebControls.TextBox endProduceID;
		protected System.Web.UI.WebControls.Label Label3;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString["db"]=="true")//查询页面被单击
			{
				JSUtil.ExecuteBlock(this,"window.document.roleuntread_choose_frame.action='roleuntread_choose_frame.aspx?bl=false';");
				JSUtil.ExecuteBlock(this,"window.document.roleuntread_choose_frame.action='roleuntread_choose_frame.aspx?db=false';");  
				OnDBClick(Request.QueryString["txtdb"]);
			}
			else if(Session["ProductionID"]!=null)
			{
				if(ViewState["no"] != null)
				{
					if((int)ViewState["no"] ==1 || (int)ViewState["no"] ==2) 
					{
						// The marker and ProductionID are removed together, so a number is placed
						// only once and only in the box that asked for it.
						if((int)ViewState["no"] ==1)  
						{
							bgProduceID.Text=Session["ProductionID"].ToString();
							ViewState.Remove("no");
							Session.Remove("ProductionID");
						}
						else if((int)ViewState["no"] ==2)
						{
							endProduceID.Text=Session["ProductionID"].ToString();
						
							ViewState.Remove("no");
							Session.Remove("ProductionID");
						} 
					}
				}
			}
			
		}

        protected override void OnInit(System.EventArgs e)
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
        #region Web 窗体设计器生成的代码
        
        #endregion

		
		
		
		private void OnDBClick(string DBClick)
		{
			
			if(DBClick=="bgProduceID" ||DBClick=="endProduceID")
			{
				// The marker is kept in ViewState, so it travels with this page and is still there
				// on the later load that receives ProductionID.
				JSUtil.OpenDialog(this,"roleuntread_chooseOrderer_dialog.aspx",550,450,"roleuntread_choose_frame");  
				if (DBClick=="bgProduceID") ViewState.Add("no",1);
				if (DBClick=="endProduceID") ViewState.Add("no",2);
			}

		}
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") //"Exit" button
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);		
			}

			else if (sender.ToString()=="ToolbarButton - btnYes")  //"Yes" button
			{				
				
				// Only the end number is required; an empty begin number is passed on as an empty
				// string.
				if (endProduceID.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束生产订单单号或行号不能为空！"); 
					return;
				}
				string[] str = new string[]{bgProduceID.Text.Trim(),endProduceID.Text.Trim()};
				// strData is the key that rolemateriel_top's Page_Load turns into the TJ list for
				// frame_left.
				Session.Add("strData",str);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");   
				JSUtil.CloseWindow(this);
						
				
			}
		}

	}
}
