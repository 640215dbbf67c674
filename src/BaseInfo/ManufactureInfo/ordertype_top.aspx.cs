/*
 * Serves as the toolbar frame for the 采购类型 list: it turns button clicks into session commands and
 * submits the main frame's form, whose Page_Load runs the query, print or output. Session["Event"]
 * carries the command and Session["EventArg"] its argument, text for search and filter or a key
 * array for deletes. Deletes run here after a confirm reloads this page with ?Event=Delete, then
 * ShowAll is handed to the main frame. On each load the buttons are set by how many keys
 * Session["DataGridSelection"] holds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls ;
using brametra.CustomControl;
namespace brametra.BaseInfo.ManufactureInfo
{
	public class ordertype_top : Page
	{
		protected Toolbar Toolbar1;
		protected DialogDblMaxMin DialogDblMaxMin1;
		protected SqlConnection sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		/// <summary>
		/// Its Info results supply the confirm and alert texts used below.
		/// </summary>
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();

		/// <summary>
		/// Reuses one command and one open connection for all keys; each key is deleted in its own
		/// statement, and a failure alerts and moves on, so some keys may be deleted while others
		/// fail.
		/// </summary>
		private void Delete(String[] KeyWords)
		{
			SqlCommand sqlComm= new SqlCommand();
			sqlComm.Connection=sqlConnection1;

			sqlConnection1.Open ();
			for(Int32 i=0;i<=KeyWords.GetUpperBound (0);i++)
			{
				sqlComm.CommandText=" delete  from 采购进货_采购类型  where  采购类型=@KeyWord";
				// Cleared on each pass because the command is reused; otherwise a second @KeyWord
				// would be added to it.
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@KeyWord",KeyWords[i]));
				try
				{
					sqlComm.ExecuteNonQuery ();
					// One log entry is written per key, only after its delete succeeds.
					DBUtil.WriteLog(Session["uid"].ToString (),Request.UserHostAddress,40,null," 采购类型"+"删除成功！");
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除"+ "采购类型"+KeyWords[i]+"出错！"+e.Message);                
				}
			}
			sqlConnection1.Close ();
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{					
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
			}
			if(!IsPostBack)
			{                
				UIUtil.AdjustToolbar(Toolbar1,
					Session["uid"].ToString(),
					"40");
				if(Session["nMenuNO"]!=null)
				{
					// The size string is split on commas; only a three-part value whose third part
					// is "max" in any case changes the dialog, e.g. "800,600,max" gives a
					// maximised dialog 800 wide and 600 high, while "800,600" changes nothing.
					String strDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString ());
					if(strDialogSize !=null)
					{
						String[] strWigthHeith=strDialogSize.Split(',');
						if(strWigthHeith.GetUpperBound(0)==2 && strWigthHeith[2].ToLower ()=="max")
						{
							DialogDblMaxMin1.IsDialogMax =true;
							DialogDblMaxMin1.DialogLeft =-1;
							DialogDblMaxMin1.DialogTop  =-1;
							// An unparsable width or height is ignored and that property keeps its
							// previous value.
							try
							{
								DialogDblMaxMin1 .DialogWidth =Int32.Parse (strWigthHeith[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight =Int32.Parse (strWigthHeith[1]);
							}
							catch{}
						}
					}
				}
			}
			// With no selection the first button reads add and edit and delete are off.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");//不能进行编辑
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				String [] strKWords= Session["DataGridSelection"].ToString ().Split(',');
				//如果在主窗口的DataGrid中只选择了一项
				if(strKWords.GetUpperBound(0)==0)
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");//可进行相应编辑
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}
				else if(strKWords.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");//不能进行编辑
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}

			// On the first request the toolbar is set to the no-selection state whatever
			// DataGridSelection holds, matching the main frame, whose Init removes the selection
			// on its own first request.
			if(!IsPostBack)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
 
			// The value is copied into session and the form action reset to the bare page, so
			// later posts of this form do not carry the query string and repeat the command.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"ordertype_top.action=\"ordertype_top.aspx\"");
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString ())
				{
						//对关键字段的查找、筛选后的显示调用转移到了main.frame的load事件中执行
					case "Search":                        
						ToolbarButton btnSearchAll=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						// The button becomes a "全部" toggle so its next click clears the search and
						// shows every row again.
						btnSearchAll.Text="全部";
						btnSearchAll.ImageUrl ="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
						break;
					case "Filter":
						ToolbarButton btnFilterAll=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btnFilterAll.Text="全部";
						btnFilterAll.ImageUrl ="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
						break;
					case "Delete":
						// Deletes the key array stored by the delete button, then hands ShowAll to
						// the main frame so the list is reloaded.
						Delete((String[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
						break;
					default:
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
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			this.ID = "ordertype_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion 				

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
			// the button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")//关闭
			{               				
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")//搜索
			{
				ToolbarButton btn1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btn1 ==null)
				{
					return;
				}
				// The label tells the two states apart: the normal label opens the search dialog
				// and resubmits this frame, whose Page_Load acts on Session["Event"]; the other
				// label clears the search and shows every row.
				if(btn1.Text  =="搜索")
				{                    
                                      
					JSUtil.OpenDialog (this,"../SaleInfo/salefee_search_dialog.aspx",210,160,"ordertype_top");
					JSUtil.SubmitForm(this,"ordertype_top");
				}
				else
				{   
					btn1.Text ="搜索";
					btn1.ImageUrl ="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
				}
				return;
 
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")//筛选
			{

				ToolbarButton btn2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btn2 ==null)
				{
					return;
				}
				if(btn2.Text  =="筛选")
				{
					JSUtil.OpenDialog (this,"ordertype_filter_dialog.aspx",380,285,"ordertype_top");
					JSUtil.SubmitForm(this,"ordertype_top");
				}
				else
				{
					btn2.Text ="筛选";
					btn2.ImageUrl ="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
				}
				return;
 
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")//添加
			{ 
				// Only a selection of exactly one row sets the copy flag, which the main frame
				// clears on its next postback.
				if(Session["DataGridSelection"]!=null)
				{
					string [] KeyWords= Session["DataGridSelection"].ToString ().Split(',');
					if(KeyWords.GetUpperBound(0)==0)
					{
						Session.Add("Copy","Copping");//表示要复制
					}                   
				} 
				JSUtil.OpenDialog (this,"ordertype_add_dialog.aspx",295,188,"parent.frames[\"frame_main\"].ordertype_main");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].ordertype_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")//编辑
			{               
				JSUtil.OpenDialog (this,"ordertype_edit_dialog.aspx",295,188,"parent.frames[\"frame_main\"].ordertype_main");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].ordertype_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnDelete")//删除
			{
				// The keys are stored as an array for the Delete case in Page_Load; the confirm
				// text differs for one key and for several, and both reload this page with
				// Event=Delete.
				string [] KeyWords= Session["DataGridSelection"].ToString ().Split(',');
				Session.Add("EventArg",KeyWords);
				if(KeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm (this,hexiedb.Info (1144),"parent.frames[\"frame_top\"].ordertype_top",
						"ordertype_top.aspx?Event=Delete");
					return;
				}
				else
				{
					JSUtil.Confirm (this,hexiedb.Info (1145),"parent.frames[\"frame_top\"].ordertype_top",
						"ordertype_top.aspx?Event=Delete");
					return;
				}            
			}
 
			if(sender.ToString()=="ToolbarButton - btnSetup")//表项设置
			{
				JSUtil.OpenDialog (this,"../SaleInfo/salefee_setup_dialog.aspx",368,280,"parent.frames[\"frame_main\"].ordertype_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOutput")//输出
			{
				Session.Add("Event","Output");//执行输出操作
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnPrint")//打印
			{
				Session.Add("Event","Print");//执行打印操作
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].ordertype_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")//帮助
			{ 
				// Help is looked for first as a static page under the help folder, then through
				// DBUtil.IsHelpExists, and an alert is shown when neither exists.
				if( System.IO.File.Exists (Server.MapPath("\\brametra")+"\\help\\BaseInfo\\ManufactureInfo\\ordertype.htm"))
				{
					JSUtil.OpenIEWindowRight (this,"../../help/BaseInfo/ManufactureInfo/ordertype.htm",250);
				}
				else if(DBUtil.IsHelpExists ("BaseInfo/ManufactureInfo/ordertype.aspx"))
				{
					JSUtil.OpenIEWindowRight (this,"../../CommonPage/help.aspx?FileName=BaseInfo/ManufactureInfo/ordertype.aspx",250);
				}
				else
				{
					JSUtil.Alert (this,new ZenberiaDataBase().Info (1400));
				}
				return;              
			}
		}
	}
}
