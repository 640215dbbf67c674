/*
 * Runs the toolbar frame of the supplier list and steers the main frame through session state.
 * Toolbar clicks either open dialogs or set Session["Event"] and submit the main frame's form.
 * Page_Load reacts to any Event left by a dialog or a confirmation: it switches the Search or
 * Filter button to an "All" state, or deletes the keys in EventArg before asking the main frame to
 * show all rows. Session["DataGridSelection"], a string array of selected keys, decides which
 * buttons are enabled.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// Summary description for provider_top.
	/// </summary>
	public class provider_top : System.Web.UI.Page
	{
		protected ZenberiaDataBase  hexiedb = new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting for each page instance; it is
		/// opened and closed only inside Delete.
		/// </summary>
		private SqlConnection sqlConnection1=   new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
						
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"18");
				// Clears any selection left by an earlier visit, so Edit and Delete start
				// disabled.
				Session["DataGridSelection"]=null;

				//Set dialog size
				if(Session["nMenuNO"]!=null)
				{
					string dialogsize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(dialogsize!=null)
					{
						// A size setting such as "800,600,max" maximizes the dialog with left and
						// top set to -1 and takes width and height from the first two parts. A
						// width or height that cannot be parsed is skipped and the rest still
						// applies.
						String[] s=dialogsize.Split(',');
						if(s.GetUpperBound(0)==2 && s[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(s[0]);
							}
							catch
							{ }
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(s[1]);
							}
							catch
							{ } 
						}
					}
				}

			}
			
			// Runs on every request: no selection disables Edit and Delete, one key enables both,
			// and two or more keys enable only Delete.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else
			{
				string[]  s=(string[])Session["DataGridSelection"];
				if(s.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
				else if(s.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
			}

			// The delete confirmation loads this page with Event=Delete. The value is moved into
			// session and the form's action is reset to the bare page, so later posts do not carry
			// it again.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"provider_top.action=\"provider_top.aspx\"");
			}
			
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						// Search mode is shown by turning the first button into an "All" button;
						// clicking it again restores search and shows all rows.
						ToolbarButton button1=(ToolbarButton)Toolbar1.Items[0];
						button1.Text="全部";
						button1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
						break;
					case "Filter":
						ToolbarButton button2=(ToolbarButton)Toolbar1.Items[0];
						// The filter button is the first item unless that item's text is not the
						// filter caption, in which case the second item is used.
						if (button2.Text!="筛选")
						{
							button2 =(ToolbarButton)Toolbar1.Items[1];
						}
						button2.Text="全部";
						button2.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
						break;
					case "Delete":
						// EventArg holds the key array stored when Delete was clicked; after
						// deleting, the event becomes ShowAll so the main frame reloads the full
						// list.
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
						break;
				}
			}
		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			ToolbarButton button;
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				button=(ToolbarButton)Toolbar1.Items[0];
				// While the caption reads search, the dialog opens with this frame named as its
				// target; otherwise the button is reset and all rows are shown.
				if(button.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"provider_search_dialog.aspx",215,115,"provider_top");
				}
				else
				{
					button.Text="搜索";
					button.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
				}
			}
			
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				button=(ToolbarButton)Toolbar1.Items[0];
				if(button.ID!="btnFilter")
				{
					button=(ToolbarButton)Toolbar1.Items[1];
				}

				if(button.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"provider_filter_dialog.aspx",365,305,"provider_top");
				}
				else
				{
					button.Text="筛选";
					button.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
				}

			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"provider_add_dialog.aspx",465,318,"parent.frames[\"frame_main\"].provider_main");
			}				
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string keyword=Session["DataGridSelection"].ToString();
				JSUtil.OpenDialog(this,"provider_edit_dialog.aspx",465,313,"parent.frames[\"frame_main\"].provider_main");
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The selection is stored as EventArg and a confirmation is shown, with one
				// message for a single key and another for several. Confirming loads this page
				// with Event=Delete, which Page_Load handles.
				string[] s=(string[])Session["DataGridSelection"];
				Session.Add("EventArg",s);
				if(s.GetUpperBound(0)==0)
				{					
					JSUtil.Confirm(this,hexiedb.Info(1071),"parent.frames[\"frame_top\"].provider_top","provider_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1072),"parent.frames[\"frame_top\"].provider_top","provider_top.aspx?Event=Delete");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"provider_setup_dialog.aspx",350,285,"parent.frames[\"frame_main\"].provider_main");
			}
			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
			}
			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provider_main");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static page under the help folder, then as a
				// stored entry shown through Help.aspx; otherwise an alert is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\CorporationInfo\\provider.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/CorporationInfo/provider.htm",250);
					return;
				}
				if(DBUtil.IsHelpExists("BaseInfo/CorporationInfo/provider.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/provider.aspx",250);
					return;
				}
				JSUtil.Alert(this,"帮助不存在！");
			}


		}

		/// <summary>
		/// Deletes each supplier whose number is in KeyWords, reusing one parameterized command on
		/// a connection opened once for the loop. A failing key raises an alert naming it and the
		/// loop moves on; each success writes a log entry.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.Parameters.Add("@KeyWord",SqlDbType.NVarChar);
            sqlConnection1.Open();
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText="delete from 基础信息_供应商档案 where 供应商编号=@KeyWord";
				sqlCommand1.Parameters["@KeyWord"].Value=KeyWords[i];
				try
				{
					sqlCommand1.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,18,null,"删除供应商档案成功！");
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"供应商编号"+KeyWords[i]+"出错！"+ex.Message);  
				}
				
			}

			sqlConnection1.Close();
		}
		#region Web Form 设计器生成的代码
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

	}
}
