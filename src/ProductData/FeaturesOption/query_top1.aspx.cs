/*
 * Top toolbar frame for the feature-option query, which drives the query_main1 form in the
 * frame_main frame. It communicates only through session keys: it writes Event, plus tb1_ID and
 * tb2_ID for a query, and reads Event, CheckNumber and deltxts when it reloads. Two text boxes
 * start as "ALL". Double-clicking one posts back through a hidden field, opens
 * query_search_dialog.aspx and records in ViewState which box asked. A later load then copies
 * Session["CheckNumber"] into that box. The Search and Filter buttons toggle between opening their
 * dialog and resetting to "ShowAll". Print and Output are disabled until a query, search or filter
 * has been made.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using Microsoft.Web.UI.WebControls;
using System.IO;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// query_top1的摘要说明。
	/// </summary>
	public class query_top1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["deltxts"] != null ) 
			{
				// deltxts is a one-shot signal: the key is removed as it is read, so the boxes are
				// cleared only on this load. This check runs even before the login check.
				Session.Remove("deltxts");
				TextBox1.Text="";
				TextBox2.Text="";
			}

			if (Session["uid"]==null || (Session["uid"].ToString()=="")) 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if ( !IsPostBack ) // 初始进入。
			{
			
				
				//============调整工具条，使不属于该用户的菜单不显示。===============
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"67");

	
				Session["DataGridSelection"] = null;	// 清空列表中的选项。
				// Output and Print start disabled. The Query, Search and Filter handlers are what
				// enable them.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",false);
				//======================================================
				//调整对话框大小，具体调整方法请参考《系统管理->对话框大小》。
				//======================================================
				
				if (Session["nMenuNO"]!=null) 
				{
					string str = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (str!=null)
					{
						// The menu's size string must split into exactly three parts (upper bound
						// 2), such as "800,600,max", which maximises the dialog with width 800 and
						// height 600. A third part other than "max", or any other number of parts,
						// changes nothing.
						string[] strtemp = str.Split(',');
						if (strtemp.GetUpperBound(0)==2)
						{
							if (strtemp[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;
								// A part that is not an integer is ignored by the empty catch, so
								// the dialog keeps its default width or height.
								try {DialogDblMaxMin1.DialogWidth = int.Parse(strtemp[0]); } catch {} 
								try {DialogDblMaxMin1.DialogHeight = int.Parse(strtemp[1]); } catch {}
							}
						}
					}
				}
				TextBox1.Attributes.Add("Ondblclick","dbclickon_tb1();");
				TextBox2.Attributes.Add("Ondblclick","dbclickon_tb2();");	
				// "ALL" is the starting value that the Query button treats as "no condition" when
				// both boxes still hold it.
				TextBox1.Text="ALL";
				TextBox2.Text="ALL";
				TextBox1.Attributes.Add("onfocus","TextBox1_OnFocus(this);");
				TextBox2.Attributes.Add("onfocus","TextBox2_OnFocus(this);");			
			}

			// The hidden Dbclicktb1 field posts "true" after a double-click. Its value is stored
			// back to "false" on the client so that later postbacks do not open the dialog again.
			if (Request["Dbclicktb1"] == "true")							//双击后
			{
				// The flag in ViewState survives the round trip to the dialog, so the value
				// returned later goes to the box that was double-clicked.
				this.ViewState.Add("flag",1);
				JSUtil.ExecuteStartup(this, "document.all.Dbclicktb1.value=\"false\";");  
				JSUtil.OpenDialog(this, "query_search_dialog.aspx", 450, 350, "query_top1");     
			}
			if (Request["Dbclicktb2"] == "true")							//双击后
			{
				this.ViewState.Add("flag",2);
				JSUtil.ExecuteStartup(this, "document.all.Dbclicktb2.value=\"false\";");  
				JSUtil.OpenDialog(this, "query_search_dialog.aspx", 450, 350, "query_top1");     
			}
			
			if (Session["CheckNumber"] != null )
			{
				// A flag of 1 fills TextBox1. Any other flag value fills TextBox2.
				if ((int)this.ViewState["flag"] == 1 )						//文本框一双击
				{
					TextBox1.Text = Session["CheckNumber"].ToString().Trim();
				}
				else
				{
					TextBox2.Text = Session["CheckNumber"].ToString().Trim(); //文本框二双击
				}
				// Removing CheckNumber and the flag makes each value from the dialog land only
				// once.
				Session.Remove("CheckNumber");
				this.ViewState.Remove("flag");
			}
			//================================================
			// 是否刷新数据带查询条件。
			//================================================
			if (Session["Event"]!=null) 
			{
			
				ToolbarButton btn=null;
				switch (Session["Event"].ToString()) 
				{
					case "Search":	// 搜索。
						// Search takes the first toolbar item directly, while Filter looks its
						// button up by ID and skips the relabel when the button is absent.
						btn = (ToolbarButton)Toolbar1.Items[0];
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl="../../images/all.png";
                        //执行页面查询。
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main1");
						break;
	
					case "Filter":	// 筛选。
						btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if (btn==null) 
						{
							break;
						}
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl="../../images/all.png";

                        //执行页面查询。
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main1");
						break;
						
				}
			}
		}

		#region 代码生成的窗体设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.TextBox2.PreRender += new System.EventHandler(this.TextBox2_PreRender);
			this.TextBox1.PreRender += new System.EventHandler(this.TextBox1_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void TextBox1_PreRender(object sender, System.EventArgs e)
		{
			// The posted Dbclicktb1 value is registered again on every render so the hidden field
			// still exists for the client script after a postback.
			RegisterHiddenField("Dbclicktb1",Request["Dbclicktb1"]);
		}

		private void TextBox2_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("Dbclicktb2",Request["Dbclicktb2"]);
		}

		//工具条事件处理程序。
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//==========================================
			// 选择查询。
			//==========================================
			if (sender.ToString()=="ToolbarButton - btnQuery") 
			{
				// Any query makes output and printing possible from now on.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				// The old conditions are removed first, so a "ShowAll" query leaves neither tb1_ID
				// nor tb2_ID behind.
				Session.Remove("tb1_ID");
				Session.Remove("tb2_ID");
				if (TextBox1.Text=="ALL" && TextBox2.Text=="ALL")
				{
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main1");
					return;
				}
				else
				{
					// Each box is handled on its own. With TextBox1 "ALL" and TextBox2 empty, the
					// query is not "show all": tb1_ID becomes the literal "ALL", tb2_ID becomes
					// null, and Event becomes "Query".
					if (TextBox1.Text.ToString().Trim()=="")
					{
						Session["tb1_ID"] = null;
					}
					else
					{
						Session.Add("tb1_ID",TextBox1.Text.ToString().Trim());
					}
					if (TextBox2.Text.ToString().Trim()=="")
					{
						Session["tb2_ID"]=null;
					}
					else
					{
						Session.Add("tb2_ID",TextBox2.Text.ToString().Trim());	
					}
					 // Session.Add replaces any earlier value under the same key, so Event always
					 // holds only the latest action.
					 Session.Add("Event","Query");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main1");
					return;
				}
			}
			//==========================================
			// 搜索。
			//==========================================
			if (sender.ToString()=="ToolbarButton - btnSearch") 
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				//获取搜索工具条按钮
				ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The label text is the toggle state: "搜索" opens the search dialog, and any other
				// text resets to the full list.
				if ( ((ToolbarLabel)btnSearch).Text=="搜索" ) 
				{
					//启动查询对话框,
					JSUtil.OpenDialog(this, "search_dialog.aspx",180,120,"query_top1");
				}
				else
				{
					((ToolbarLabel)btnSearch).Text = "搜索";
					((ToolbarLabel)btnSearch).ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");

                    //执行页面查询。
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main1");
				}
				return;
			}


			//==========================================
			// 筛选（修改）。
			//==========================================
			if (sender.ToString()=="ToolbarButton - btnFilter") 
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				//获取筛选工具条按钮
				ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// The filter button can be absent from the toolbar, and then the click does
				// nothing more.
				if (btnFilter==null) 
				{
					return;
				}
				if ( ((ToolbarLabel)btnFilter).Text=="筛选" ) 
				{
					//启动筛选对话框。
					JSUtil.OpenDialog(this, "query_filter_dialog.aspx",380,310,"query_top1");
				}
				else
				{
					((ToolbarLabel)btnFilter).Text = "筛选";
					((ToolbarLabel)btnFilter).ImageUrl="../../images/filter.png";
					//清除筛选条件
					Session.Add("Event","ShowAll");
				    //执行页面查询。
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main1");
				}
				return;
			}
			//=========================================
			// 打印
			//=========================================
			if (sender.ToString()=="ToolbarButton - btnPrint") 
			{
				// Event is set and the main form submitted before the labels are reset. The Filter
				// and Search buttons then show their starting labels, so the next click opens
				// their dialogs again.
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main1");
				// A button hidden by permissions gives null here and is skipped.
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (btn!=null)
				{
					((ToolbarLabel)btn).Text="筛选";
					((ToolbarLabel)btn).ImageUrl="../../images/filter.png";
				}
				btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (btn!=null)
				{
					((ToolbarLabel)btn).Text="搜索";
					((ToolbarLabel)btn).ImageUrl="../../images/search.png";
				}
				return;
			}	
			//=========================================
			// 数据输出事件。
			//=========================================
			if (sender.ToString()=="ToolbarButton - btnOutput") 
			{
				// Output, like Print, is carried out by the main frame, which reads Event once the
				// form is submitted.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main1");
				return;
			}

			//==========================================
			// 帮助菜单
			//==========================================
			if ( sender.ToString()=="ToolbarButton - btnHelp" ) 
			{
				//====自定义帮助是最高优先级
				if (File.Exists(Server.MapPath("\\brametra")+"\\help\\ProductData\\FeaturesOption\\query.htm")) 
				{
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/ProductData/FeaturesOption/query.htm",250);
					return ;
				}
				
				//====通过节点ID从数据库查找帮助，并不是所有菜单帮助都有在数据库内
				if (DBUtil.IsHelpExists("ProductData/FeaturesOption/query.aspx")) 
				{
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=ProductData/FeaturesOption/query.aspx", 250);
					return ;
				}

                JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));

			}
		}

	}
}
