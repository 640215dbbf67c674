/*
 * Runs the toolbar frame for maintaining customer categories. Toolbar1 holds the browse actions,
 * Toolbar2 the edit save/exit and Toolbar3 the add save/exit, and the event cases and button
 * handlers switch which of them is shown. Other frames signal through session: a code in MenuID
 * enables edit and delete, and an Event value picks the visible toolbar on the next load and is
 * then cleared. The save buttons store an event and the code in session and submit the main
 * frame's form. clientclass_left reads those session values to change its tree.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class clientclass_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
			}

			if( !IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"15");

				// Clears any selection left from an earlier visit, so edit and delete start
				// disabled below.
				Session["MenuID"]=null;

				if( Session["nMenuNO"]!=null)
				{
					// Adjust the dialog's behavior
					string szDialogFeature = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if( szDialogFeature!=null )
					{
						// The setting is read as width,height,mode. An upper bound of 2 means
						// exactly three parts, so "800,600,max" maximizes the dialog with width
						// 800 and height 600.
						string[] szAry = szDialogFeature.Split(new char[] {','});
						if( szAry.GetUpperBound(0)==2 )
						{
							if( szAry[2].ToLower()=="max" )
							{
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;
								try
								{
									// A width that fails to parse keeps the control's existing
									// value; the height below is handled the same way.
									DialogDblMaxMin1.DialogWidth = int.Parse(szAry[0]);
								}
								catch
								{
								} //end of try-catch
								try
								{
									DialogDblMaxMin1.DialogHeight = int.Parse(szAry[1]);
								}
								catch
								{
								} //end of try-catch
							}
						}
					}//end of if
				}
			}
			
			if (Session["MenuID"]==null)
			{
				
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "SelectMenu":
						Session["Event"]=null;
						Toolbar1.Visible =true;
						Toolbar2.Visible =false;
						Toolbar3.Visible =false;
						break;
					case "brush":
						Session["Event"]=null;
						Toolbar3.Visible=true;
						Toolbar1.Visible=false;
						Toolbar2.Visible=false;
						break;
					// Editbrush leaves Toolbar3's visibility as it was.
					case "Editbrush":
						Session["Event"]=null;
						Toolbar2.Visible=true;
						Toolbar1.Visible=false;
						break;
				}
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
			sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, so each check depends on the
			// button's ID appearing in that text.
			if(sender.ToString()=="ToolbarButton - btnExit")//退出
			{
				#region 关闭父窗口
				JSUtil.CloseWindow(this);
				#endregion
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")//帮助
			{
				#region 读取帮助文件
				// A help file under the site's help folder is tried first. Otherwise help stored
				// in the database is shown through the common help page, and if neither exists an
				// alert is shown.
				if( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\CorporationInfo\\clientclass.htm")==true )
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/CorporationInfo/clientclass.htm",250);
					return;
				}
				if( DBUtil.IsHelpExists("BaseInfo/CorporationInfo/clientclass.aspx")==true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/clientclass.aspx",250);
				}
				else
					JSUtil.Alert(this,"帮助不存在！");
				#endregion
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")//加入
			{
				Toolbar3.Visible=true;
				Toolbar1.Visible=false;
				Toolbar2.Visible=false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"clientclass_add_frame.aspx?MenuID="+MenuIdParam(Session["MenuID"])+"\"");
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")//修改
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Toolbar3.Visible=false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"clientclass_edit_frame.aspx?MenuID="+MenuIdParam(Session["MenuID"])+"\"");
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")//删除
			{
				// EventArg carries the code to the left frame. The confirm dialog appears only
				// when the category has no children, and on confirm the left frame is sent
				// Event=DeleteMenu.
				Session.Add("EventArg",Session["MenuID"].ToString());
				if(GetSubMenuID(Session["MenuID"].ToString())!="")
				{
					JSUtil.Confirm(this,(new ZenberiaDataBase()).Info(1050),"parent.frames[\"frame_left\"].clientclass_left","clientclass_left.aspx?Event=DeleteMenu");
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			#region 点击退出按钮
			if(sender.ToString()=="ToolbarButton - btnEditExit")
			{
				Toolbar1.Visible =true;
				Toolbar2.Visible =false;
				Toolbar3.Visible =false;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"clientclass_main.aspx?MenuID="+MenuIdParam(Session["MenuID"])+"\"");
			}
			#endregion
			#region 点击保存
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible =true;
				Toolbar2.Visible =false;
				Toolbar3.Visible =false;
				// clientclass_left's UpdateMenu case reads these session values to refresh the
				// node's text.
				Session.Add("Event","UpdateMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientclass_edit_frame");
			}
			#endregion
		}

		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			#region 点击退出
			if(sender.ToString()=="ToolbarButton - btnAddExit")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"clientclass_main.aspx?MenuID="+MenuIdParam(Session["MenuID"])+"\"");
			}
			#endregion
			#region 点击保存
			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				// clientclass_left's AddMenu case reads these session values to insert and select
				// the new node.
				Session.Add("Event","AddMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientclass_add_frame");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
			}
			#endregion
		}

		/// <summary>
		/// Counts rows whose code starts with MenuID, which includes the row itself. For "01" with
		/// rows "01" and "0102" the count is 2, so it alerts and returns an empty string; otherwise
		/// it returns MenuID.
		/// </summary>
		private string GetSubMenuID(string MenuID)
		{
			sqlConnection1.ConnectionString =System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			System.Data.SqlClient.SqlCommand Cmd = new System.Data.SqlClient.SqlCommand();
			Cmd.Connection=sqlConnection1;
			
			Cmd.CommandText="select  count(1) from 基础信息_客户分类 where 分类编号 like @MenuID+'%'";
			Cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MenuID",MenuID));

			sqlConnection1.Open();
			int SubMenuID =(int) Cmd.ExecuteScalar();
			if(SubMenuID>1)	
			{
				JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1049));
				sqlConnection1.Close();
				return "";
			}
			sqlConnection1.Close();

			return MenuID;
		}

		private void clientclass_top_Unload(object sender, System.EventArgs e)
		{
			Session.Remove("MenuID");
			return;
		}

		/// <summary>
		/// URL-encodes the code for a query string; a null value gives an empty string.
		/// </summary>
		private string MenuIdParam(object id)
		{
			return id==null ? "" : Server.UrlEncode(id.ToString());
		}

	}
}
