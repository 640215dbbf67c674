/*
 * Runs the toolbar frame of the purchase-order entry screen. A load first checks that a user is
 * logged in and then attaches mouse-effect handlers to the toolbar. Each button click stores the
 * chosen action in Session["Event"] and registers browser script that drives the sibling frames.
 * That script reads the enabled state of fields in frame_main1 to tell add mode from edit mode. It
 * then either shows an alert and submits the hidden frame's form, or posts frame_main1,
 * frame_main2 or frame_left so those pages carry out the action.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Data.OleDb ;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// createorder_top 的摘要说明。
	/// </summary>
	public class createorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{    
           ///判断是否登陆，session是否超时
           if(Session["uid"]==null || Session["uid"].ToString()=="")
           {
              // A null or empty uid means no login or an expired session. The redirect plus
              // Response.End stops the request here, so no toolbar handling runs.
              Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
              Response.End();
              return;
           }
           
			///为工具栏加上鼠标滑过特效
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
			if (!IsPostBack)
			{
                // Only a first, non-postback load clears the pending action. On a button postback,
                // Load runs before the click handler, which then overwrites Event for the new
                // action.
                Session["Event"]=null;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load and ButtonClick handlers are
			// attached before the page raises those events.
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
		}
		#endregion

		/// <summary>
		/// Each button is identified by the sender's string form, "ToolbarButton - " followed by
		/// the button id, so renaming a button id means changing the matching literal here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{   
			///选择退出按钮
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// The exit button closes the parent window through JSUtil.CloseParent.
				JSUtil.CloseParent(this);	        	
			}
			///选择查询按钮
			else if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"createorder_query.aspx",340,240,"parent.frames[\"frame_left\"].createorder_left");									      
			}
			///选择增加按钮
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
                // Session.Add overwrites an existing item with the same key, so repeated clicks
                // simply replace shownoneinmain2 and Event.
                Session.Add("shownoneinmain2","true");
                Session.Add("Event","Add");
                string executescript;

                executescript="<script language=javascript>";
                // The mode is read from field states. If txtPrePrefix and txtInputDate are both
                // enabled, an add is already in progress. If only txtInputDate is enabled, an edit
                // is in progress. Either case shows an alert and submits the hidden frame instead
                // of starting a new add.
                executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtPrePrefix.disabled==false && parent.frames[\"frame_main1\"].createorder_main1.document.all.txtInputDate.disabled==false)\n ";
                executescript+="{  alert('已经在增加状态！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
                executescript+="else \n";
                executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtInputDate.disabled==false && parent.frames[\"frame_main1\"].createorder_main1.document.all.txtPrePrefix.disabled==true)\n ";
                executescript+=" {   alert('请在修改完成后在进行增加！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
                executescript+="else \n";
                // Both main frames are posted so the header and the detail grid reload together
                // for the new order.
                executescript+=" { parent.frames[\"frame_main1\"].createorder_main1.action=\"createorder_main1.aspx\";\n ";
                executescript+="   parent.frames[\"frame_main1\"].createorder_main1.submit();\n";

                executescript+="   parent.frames[\"frame_main2\"].createorder_main2.action=\"createorder_main2.aspx\";\n ";
                executescript+="   parent.frames[\"frame_main2\"].createorder_main2.submit();}\n";
                executescript+="</script>";
                // The current time is part of the script key, so clicks in different seconds
                // register under distinct keys rather than being skipped as an already-registered
                // script.
                RegisterStartupScript("add1"+ DateTime.Now.ToString(), executescript);
               
			}
    		///选择增加明细按钮
    		else if(sender.ToString()=="ToolbarButton - btnAddChild")
    		{             
                Session.Add("Event","AddChild");

        			string executescript;
            		executescript="<script language=javascript>";
            		// Details can be added only while txtInputDate is enabled (add or edit mode)
            		// and a tax rate has been entered in txtCess.
            		executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtInputDate.disabled==true)\n ";
        			executescript+=" { alert('请在增加或修改状态下增加明细！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
           			executescript+="else \n";
                    executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtCess.value=='')\n ";
                    executescript+=" { alert('请输入税率！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
           			executescript+="else \n";
        			// The tax rate is copied into main2's hiddenText before that form posts, so
        			// the detail page receives the rate in the same request.
        			executescript+="{parent.frames[\"frame_main2\"].createorder_main2.document.all.hiddenText.value=parent.frames[\"frame_main1\"].createorder_main1.document.all.txtCess.value; parent.frames[\"frame_main2\"].createorder_main2.action=\"createorder_main2.aspx\";parent.frames[\"frame_main2\"].createorder_main2.submit();}\n";                                       
            		executescript+="</script>";						
					RegisterStartupScript("addchild1"+ DateTime.Now.ToString(), executescript);				
			}
			///选择保存按钮
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{    
                // The save checks run in order: mode, provider, storehouse, money, detail rows,
                // and then parent.mydata. The first failure shows an alert and submits the hidden
                // frame; for the three required fields it also focuses that field. Only when every
                // check passes is frame_main1 posted.
                Session.Add("Event","SaveMainTable");

                string executescript;
                executescript="<script language=javascript>";
               	executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtInputDate.disabled==true)\n ";
				executescript+=" { alert('请在增加或修改的时候进行保存！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
            	executescript+="else \n";
				executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtProvider.value==\"\")\n ";
				executescript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].createorder_main1.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
				executescript+="else \n";
				executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtStorehouse.value==\"\")\n ";
				executescript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].createorder_main1.document.all.txtStorehouse.focus();parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
				executescript+="else \n";
				executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtMoney.value==\"\")\n ";
				executescript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].createorder_main1.document.all.txtMoney.focus();parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
				executescript+="else \n";
				// A detail grid with exactly one row is treated as having no details entered.
				executescript+=" if(parent.frames[\"frame_main2\"].createorder_main2.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
           		executescript+="{alert('请输入明细资料！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
				executescript+="else \n";
				executescript+=" if(parent.mydata==false) ";
				executescript+="{alert('请输入明细资料！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
				executescript+="else \n";
				executescript+="{parent.frames[\"frame_main1\"].createorder_main1.action=\"createorder_main1.aspx\"; parent.frames[\"frame_main1\"].createorder_main1.submit();}\n";
				executescript+="</script>";
				RegisterStartupScript("save1"+ DateTime.Now.ToString(), executescript);
			}
			///选择修改按钮
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{   
                Session.Add("Event","Edit");
                string executescript;
                executescript="<script language=javascript>";
                // Edit mode is recognised when the order number and prefix are disabled and the
                // input date is enabled. Otherwise the script requires a selected order number and
                // rejects an edit while an add is still open (prefix enabled).
                executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtOrderNum.disabled==true && parent.frames[\"frame_main1\"].createorder_main1.document.all.txtPrePrefix.disabled==true && parent.frames[\"frame_main1\"].createorder_main1.document.all.txtInputDate.disabled==false)\n ";
                executescript+="{  alert('已经在修改状态！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
                executescript+="else \n";
                executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtOrderNum.value==\"\")\n ";
                executescript+="{  alert('请选择一采购单进行修改！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
                executescript+="else \n";
                executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtPrePrefix.disabled==false)\n ";
                executescript+="{  alert('请在增加完成后在进行修改！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
                executescript+="else \n";
                executescript+=" { parent.frames[\"frame_main1\"].createorder_main1.action=\"createorder_main1.aspx\";\n ";
                executescript+="   parent.frames[\"frame_main1\"].createorder_main1.submit();}\n";
                executescript+="</script>";
                RegisterStartupScript("editchild1"+ DateTime.Now.ToString(), executescript);
			}			
			///选择删除按钮
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{   
                Session.Add("Event","Delete");
                string executescript;
               executescript="<script language=javascript>";
               // The SelectData value from the left frame serves both as the emptiness test and as
               // the order number shown in the confirmation text.
               executescript+="var strs=parent.frames[\"frame_left\"].createorder_left.document.all.SelectData.value;\n; ";
               executescript+="if(parent.frames[\"frame_left\"].createorder_left.document.all.SelectData.value==\"\")\n ";
               executescript+="{  alert('请选择您要删除的记录！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
               executescript+="else \n";
               executescript+=" { strs=\"您确认删除:\\n   采购订单号=\"+strs+\"\\n的资料吗？\";\n";
               // Confirming posts the left frame's form so the deletion is handled there;
               // cancelling submits the hidden frame instead.
               executescript+="  if (window.confirm(strs)==true)\n";
               executescript+="	  {\n";
               executescript+="      parent.frames[\"frame_left\"].createorder_left.action=\"createorder_left.aspx\";\n ";
               executescript+="      parent.frames[\"frame_left\"].createorder_left.submit();\n";
               executescript+="	  }\n";
               executescript+="  else \n";
               executescript+="  { parent.frames[\"frame_hidden\"].createorder_hidden.submit();}}\n";                              
               executescript+="</script>";
               RegisterStartupScript("delete1"+ DateTime.Now.ToString(), executescript);
			}
			///选择取消按钮
			else if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
                // Cancel clears the pending action on the server and sets shownoneinmain1. It then
                // uses two helper calls to point frame_main1 at its page and submit it, with no
                // client-side checks.
                Session["Event"]=null;
                Session.Add("shownoneinmain1","true");
                JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].createorder_main1.action=\"createorder_main1.aspx\";");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].createorder_main1");
			}
    		///选择删除明细按钮
 		    else if(sender.ToString()=="ToolbarButton - btnDeleteChild")
    		{   
                Session.Add("Event","DeleteChild");
                string executescript;
                executescript="<script language=javascript>";
                // Deleting a detail requires at least one detail row beyond the first grid row and
                // add or edit mode. Otherwise an alert is shown and the hidden frame is submitted.
                executescript+="if(parent.frames[\"frame_main2\"].createorder_main2.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
                executescript+="{alert('无明细可删！');\n  parent.frames[\"frame_hidden\"].createorder_hidden.submit();}";
                executescript+="else \n";
                executescript+="if(parent.frames[\"frame_main1\"].createorder_main1.document.all.txtInputDate.disabled==true)\n ";
                executescript+=" { alert('只有在增加或修改状态下才可删除明细！');parent.frames[\"frame_hidden\"].createorder_hidden.submit();}\n";
                executescript+="else \n";
                executescript+="{ parent.frames[\"frame_main2\"].createorder_main2.action=\"createorder_main2.aspx\";\n parent.frames[\"frame_main2\"].createorder_main2.submit();}\n";            
                executescript+="</script>";
                RegisterStartupScript("deletechild1"+ DateTime.Now.ToString(), executescript);
			}
			///选择帮助按钮
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				string strCHMPath;
				string strHtmPath,strAspxPath;

				// The same help page is given as a URL path for the browser and, on the next
				// lines, as a backslash path for the file-system check.
				strHtmPath="/help/Purchase/Order/createorder.htm";

				strAspxPath="Purchase/Order/createorder.aspx";

				strCHMPath="\\help\\Purchase\\Order\\createorder.htm";

				// Help is looked up in order: a static htm file under the application's physical
				// path, then a database help entry for the page via DBUtil.IsHelpExists, and
				// otherwise an alert with message 1400 from ZenberiaDataBase.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+strCHMPath))
				{
					// The help page opens through JSUtil.OpenIEWindowRight with a width argument
					// of 250.
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+strHtmPath,250);
				}
				else if(DBUtil.IsHelpExists(strAspxPath))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName="+strAspxPath,250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}     
		}

    }
}
