/*
 * Drives the toolbar frame of a client-record screen. Page_Load checks the login, sizes the dialog
 * on first load, enables buttons from the row selection in Session["DataGridSelection"], and then
 * acts on a pending Session["Event"]. Toolbar1_ButtonClick turns each button into either a popup
 * dialog, or a session event followed by a submit of the client_main frame. Deletion takes two
 * requests: the button stores the selected keys in Session["EventArg"] and asks for confirmation,
 * which reloads this page with Event=Delete. Page_Load then calls Delete and switches the event to
 * "ShowAll".
 */
using System;
using System.Data.SqlClient; 
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using System.Configuration;
using System.IO;
namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// client_top 的摘要说明。
	/// </summary>
	public class client_top : System.Web.UI.Page
	{
    protected Toolbar Toolbar1;
		protected DialogDblMaxMin DialogDblMaxMin1;
    protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();//数据库对象
    /// <summary>
    /// Delete is the only method that opens this connection, and it closes it after all keys are
    /// processed.
    /// </summary>
    private System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
 
		private void Page_Load(object sender, System.EventArgs e)
		{
      // A missing or empty uid means no login, so the user is redirected before any toolbar or
      // database work.
      if(Session["uid"]==null || Session["uid"].ToString()=="")
      {
        Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
        Response.End();
      }//重新登陆

      if(!IsPostBack)
      {
        // This runs only on the first request, so each fresh load starts with no row selected and
        // with the buttons below disabled.
        UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"16");
        Session["DataGridSelection"] =null;//datagrid中的选择行置空，没有选择具体的工序

        //处理对话框大小
        if(Session["nMenuNO"]!=null)
        {
          // The setting is split into exactly three parts, "width,height,max". Any other shape, or
          // a third part that is not "max" in any case, leaves the dialog as it is. For example,
          // "800,600,MAX" gives width 800 and height 600, maximised, with left and top set to -1.
          string sSizeInput=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());

          if(sSizeInput!=null)
          {
            string[] astrSize=sSizeInput.Split(',');

            if(astrSize.GetUpperBound(0)==2)
            {
              if(astrSize[2].ToLower()=="max")
              {
                DialogDblMaxMin1.IsDialogMax=true;
                DialogDblMaxMin1.DialogLeft=-1;
                DialogDblMaxMin1.DialogTop=-1;
                // Width and height are parsed separately, so in "abc,600,max" the height is still
                // set.
                try
                {
                  DialogDblMaxMin1.DialogWidth=int.Parse(astrSize[0]);
                }
                catch
                {
                  //just don't set;
                }
                try
                {
                  DialogDblMaxMin1.DialogHeight=int.Parse(astrSize[1]);
                }
                catch
                {
                  //just don't set;
                }

              }

            }

          }//if(sSizeInput!=null)
       
        }//if size setting exist

      }//if(!IsPostBack)
             // This runs on every request, so the button states follow the current selection.
             if(Session["DataGridSelection"]== null)
             {
               UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
               UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
               UIUtil.EnableToolbarButton(Toolbar1,"锁定",false);
             }
             else
             {
                // 只有一行记录
                string[] strs =(string[]) (Session["DataGridSelection"]);
        
                // An upper bound of 0 means exactly one key, which enables edit, delete and lock.
                // More than one key enables lock and delete but not edit. An empty array has upper
                // bound -1 and changes no button.
                if(strs.GetUpperBound(0)==0)
                {
                  // 锁定
                  UIUtil.EnableToolbarButton(Toolbar1,"锁定",true);

                  // 修改
                  UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
                 

                  // 删除
                  UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
                
                }
                else if (strs.GetUpperBound(0) > 0)
                {
                  // 锁定
                  UIUtil.EnableToolbarButton(Toolbar1,"锁定",true);

                  // 修改
                  UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
                  

                  // 删除
                  UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
                
                }


             }
      // 上级窗口成功删除记录以后的处理
      if(Request.QueryString["Event"]!=null)
      {
        // The event from the confirmation is copied into the session so the switch below handles
        // it like any other event. Resetting the form action drops the query string from later
        // postbacks.
        Session.Add("Event",Request.QueryString["Event"]); 
        JSUtil.ExecuteBlock(this,"client_top.action=\"client_top.aspx\"");
      }
      if(Session["Event"]!=null)
      {
        switch(Session["Event"].ToString())
        { 
          case "Search":
            {
              // The first item is relabelled "全部", so the next click on it clears the search
              // instead of opening the dialog (see the btnSearch branch).
              ToolbarButton     btn        = (ToolbarButton)(Toolbar1.Items[0]);
              ((ToolbarLabel)btn).Text="全部";
              ((ToolbarLabel)btn).ImageUrl="../../images/all.png";
              JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
              break;
            }
          case "Filter":
            {
              //设置工具条按钮的状态
              ToolbarButton     btn        = (ToolbarButton)(Toolbar1.Items[0]);
              // The filter button is item 0 if that item is labelled "筛选"; otherwise it is taken
              // to be item 1.
              if(((ToolbarLabel)btn).Text!="筛选")
              {
                btn        = (ToolbarButton)(Toolbar1.Items[1]);
              }
              ((ToolbarLabel)btn).Text="全部";
              ((ToolbarLabel)btn).ImageUrl="../../images/all.png";
              JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
              break;
            }
          case "Delete":
            {
              // After deleting, the event becomes "ShowAll", so a later load of this page does not
              // repeat the delete.
              Delete((string[])Session["EventArg"]);
              Session["Event"] = "ShowAll";
              JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
              break;
            }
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      // Buttons are told apart by the sender's ToString text, "ToolbarButton - " plus the ID. Each
      // branch returns, so only one action runs per click.
      if(sender.ToString()=="ToolbarButton - btnExit")
      {
        JSUtil.CloseWindow(this);
        return;
      }
      
      if(sender.ToString()=="ToolbarButton - btnSearch")
      {
        //判断按钮现在的状态 

        ToolbarButton     btn        = (ToolbarButton)(Toolbar1.Items[0]);
        // The button toggles on its label. "搜索" opens the search dialog; any other label restores
        // "搜索" and sets the event to "ShowAll".
        if(btn.Text=="搜索")
        {
          JSUtil.OpenDialog(this,"client_search_dialog.aspx",255,120,"client_top");
        }
        else
        {
          btn.Text="搜索";
          btn.ImageUrl="../../images/search.png";
          Session.Add("Event","ShowAll");
          JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
        }
        return;
      }

      if(sender.ToString()=="ToolbarButton - btnFilter")
      {
        ToolbarButton     btn        = (ToolbarButton)(Toolbar1.Items[0]);
        // Here the filter button is found by its ID, whereas Page_Load finds it by its label.
        if(btn.ID !="btnFilter")
        {
          btn        = (ToolbarButton)(Toolbar1.Items[1]);
        }
        if(btn.Text=="筛选")
        {
          JSUtil.OpenDialog(this,"client_filter_dialog.aspx",370,310,"client_top");
        }
        else
        {
          btn.Text="筛选";
          btn.ImageUrl="../../images/filter.png";
          Session.Add("Event","ShowAll");
          JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
        }
        return;
      }

      if(sender.ToString()== "ToolbarButton - btnAdd")
      {
        JSUtil.OpenDialog(this,"client_add_dialog.aspx",457,317,"parent.frames[\"frame_main\"].client_main");
        return;
      }
      
      if(sender.ToString()== "ToolbarButton - btnEdit")
      {
        //Session["DataGridSelection"]已经在datagrid交换中设置好
        //此处只要判断是否选择了行
        string   str=Session["DataGridSelection"].ToString();

        JSUtil.OpenDialog(this,"client_edit_dialog.aspx",457,322,"parent.frames[\"frame_main\"].client_main");
        return;
      } 
      
      if(sender.ToString()== "ToolbarButton - btnDelete")
      {
        // The keys are saved before confirming because the confirmation arrives as a new request,
        // and Page_Load reads them back from the session. One key or several only changes the
        // message shown.
        string [] strs =(string[]) (Session["DataGridSelection"]);
        Session.Add("EventArg",strs);

        if(strs.GetUpperBound(0) == 0)
        {
          JSUtil.Confirm(this,hexiedb.Info(1057),"parent.frames[\"frame_top\"].client_top","client_top.aspx?Event=Delete");
        }
        else
        {
              JSUtil.Confirm(this,hexiedb.Info(1058),"parent.frames[\"frame_top\"].client_top","client_top.aspx?Event=Delete");
        } 
        return;
      }
      
      if(sender.ToString()== "ToolbarButton - btnLock")
      {
        // Lock, output and print do no work here; each only sets the event and submits the main
        // frame.
        Session.Add("Event","Lock");
        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
        return;
      }
      
      if(sender.ToString()== "ToolbarButton - btnSetup")
      {
        JSUtil.OpenDialog(this,"client_setup_dialog.aspx",355,280,"parent.frames[\"frame_main\"].client_main");
        return;
      }
      if(sender.ToString()== "ToolbarButton - btnOutput")
      {
        Session.Add("Event","Output");
        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
        return;
      }
      if(sender.ToString()== "ToolbarButton - btnPrint")
      {
        Session.Add("Event","Print");
        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
        return;
      }
      
      if(sender.ToString()=="ToolbarButton - btnHelp")
      {
        //首先判断本地是否存在帮助,否则从数据库中去查找帮助
        string strService=Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\CorporationInfo\\client.htm";
        if(File.Exists(strService))
        {
         
          JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/CorporationInfo/client.htm",250);
          return;
        }
        else
        {
          if(DBUtil.IsHelpExists("BaseInfo/CorporationInfo/client.aspx"))//查找数据库帮助
          {
        
            JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/client.aspx",250);
            return;
          }
          else
          {
            
            //没有帮助对象
            JSUtil.Alert(this,"帮助不存在！");
          return;
          }
        }
      }
    }


    /// <summary>
    /// Deletes client records one key at a time on a single open connection. If one key fails, an
    /// alert with that key is shown and the loop goes on, so deletions already made are kept. An
    /// empty array deletes nothing.
    /// </summary>
    private void Delete(string[] KeyWords)
    {
      SqlCommand sqlCom = new SqlCommand();
       sqlCom.Connection=sqlConnection1;
      sqlConnection1.Open();
      for(int i = 0; i <= KeyWords.GetUpperBound(0); i++)
      {
        sqlCom.CommandText= "delete from 基础信息_客户档案 where 客户编号=@ClientNo";
        try
        {
          // The same command object is reused on every pass, so the parameters are cleared to keep
          // @ClientNo from being added twice.
          sqlCom.Parameters.Clear();
          sqlCom.Parameters.Add(new SqlParameter("@ClientNo",KeyWords[i]));
          sqlCom.ExecuteNonQuery(); 
          DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,16, null, "删除分类编号成功！");
        }
        catch(System.Exception e)
        {
          JSUtil.Alert(this, "客户编号"+KeyWords[i]+"出错！"+e.Message);
        }
      }
      sqlConnection1.Close();
    }

	}
}
