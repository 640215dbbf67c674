/*
 * Runs the top toolbar frame of the item (物料) maintenance screen, which drives a middle list frame
 * and a right detail frame. Page_Load checks the login and sets which buttons are enabled from the
 * session keys DataGridSelection, EditID and OutputPrint. It then acts on a pending
 * Session["Event"], which may arrive through the query string. Button clicks either open dialogs
 * or store an action in Session["Event"] and submit another frame's form. They also swap between
 * the main toolbar (Toolbar1), the edit toolbar (Toolbar2) and the add toolbar (Toolbar3).
 * Deletion goes through a confirm prompt that reloads this page with Event=Delete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// itembase_top 的摘要说明。
	/// </summary>
	public class itembase_top : System.Web.UI.Page
	{
		/// <summary>
		/// Add-mode toolbar, holding btnAddExit, btnAddNext and btnAddSave; it is shown in place of
		/// Toolbar1 while a new item is being entered.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		/// <summary>
		/// Shared by Delete, IfDelete and the add-default lookup; each of them opens it and closes
		/// it again within one call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Edit-mode toolbar, holding btnEditExit and btnEditSave; it is shown in place of Toolbar1
		/// while an item is being modified.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		/// <summary>
		/// Resized in Page_Load on first load from the menu's dialog-size setting.
		/// </summary>
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#region 删除
		/// <summary>
		/// Deletes either the single item in Session["EditID"] or every item number in
		/// Session["DataGridSelection"] from all five item tables, opening the shared connection
		/// for the whole run.
		/// </summary>
		private void Delete()
		{
			// Tables are deleted from in this order, with 物料档案_基本档案 last.
			string[] arrTables=new string[]{"物料档案_数量档案","物料档案_成本档案","物料档案_控制档案","物料档案_设计档案"," 物料档案_基本档案"};
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			// The parameter is added once; only its value and CommandText change on each
			// statement.
			sqlCommand1.Parameters.Add("@ItemNO",SqlDbType.NVarChar);
			this.sqlConnection1.Open();

			
			//判断是否是由物料编号框传来的值（读入数据的情况）
			if(Session["EditID"]!=null)
			{
				// Each table gets its own statement, so one item needs five deletes.
				for(int j=0;j<=arrTables.GetUpperBound(0);j++)
				{
					sqlCommand1.CommandText="delete from "+arrTables[j]+"  where  物料编号=@ItemNO";
					sqlCommand1.Parameters["@ItemNO"].Value=Session["EditID"].ToString();
					//执行删除操作
					try
					{
						// Each table has its own try block, so a failure only raises an alert and
						// the loop goes on; rows already removed from earlier tables stay deleted.
						sqlCommand1.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,55,null,"删除"+arrTables[j]+"成功！");
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"删除"+arrTables[j]+"出错！"+ex.Message);
					}
								
				}
				// Clearing EditID makes later toolbar states and deletes fall back to the grid
				// selection.
				Session["EditID"]=null;
				this.sqlConnection1.Close();
				return;
			}
			// This path assumes a selection array exists; the delete confirm is only offered once
			// the button is enabled by a selection or an EditID.
			string[] dataGridSelection=((string[])Session["DataGridSelection"]);
		
			for(int i=0;i<=dataGridSelection.GetUpperBound(0);i++)
			{
				for(int j=0;j<=arrTables.GetUpperBound(0);j++)
				{
					sqlCommand1.CommandText="delete from "+arrTables[j]+" where  物料编号=@ItemNO";
					sqlCommand1.Parameters["@ItemNO"].Value=dataGridSelection[i];
					//执行删除操作
					try
					{
						sqlCommand1.ExecuteNonQuery();
						// Log code 54 is written for grid-selection deletes, and 55 for EditID
						// deletes.
						DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,54,null,"删除"+arrTables[j]+"成功！");
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"删除"+arrTables[j]+"出错！"+ex.Message);
					}

				}
			}
			this.sqlConnection1.Close();
		}
		#endregion
		/// <summary>
		/// Runs in this order: login check, first-load reset, button enabling, then the
		/// pending-event dispatch.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
				
			{
				// Response.End stops the request, so nothing below runs for a user who is not
				// logged in.
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!Page.IsPostBack)
			{
				// On first load the print flag and grid selection are cleared, so Print, Output,
				// Edit and Delete start disabled.
				Session["OutputPrint"]=null;//重新加载输出打印标记
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"55");
				Session["DataGridSelection"]=null;//重置Session["DataGridSelection"]的值

				//根据菜单设置调整对话框大小
				if (Session["nMenuNO"]!=null)
				{
					// The size setting is a comma list; for example "800,600,max" has upper bound
					// 2 and third part "max", so the dialog is maximized with width 800 and height
					// 600.
					string szDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (szDialogSize!=null)
					{
						string[] arrDialogSize=szDialogSize.Split(new char[]{','});
						if (arrDialogSize.GetUpperBound(0)==2 && arrDialogSize[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								// A width or height that fails to parse is skipped, and the dialog
								// keeps its existing value.
								DialogDblMaxMin1.DialogWidth=Int32.Parse(arrDialogSize[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=Int32.Parse(arrDialogSize[1]);
							}
							catch
							{
							}
						}
					}
					// EditID is reset only when a menu number is present in the session.
					Session["EditID"]=null;
				}
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
			}

			// Cleared on every request, postbacks included.
			Session["EidtIDWindowLvie"]=null;

			//根据前方DataGrid中的情况，构造按钮的可用状态
			if(Session["DataGridSelection"]==null && Session["EditID"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
                UIUtil.EnableToolbarButton(Toolbar1, "结构查询", false);
				UIUtil.EnableToolbarButton(Toolbar1, "工艺查询", false);
				UIUtil.EnableToolbarButton(Toolbar1, "相关记录", false);
			}
			else
			{
				string[] dataGridSelection=((string[])Session["DataGridSelection"]);
				// With EditID null, the short-circuit means this branch reads the selection array
				// only when it is non-null.
				if (Session["EditID"]!=null ||dataGridSelection.GetLowerBound(0)==0 )
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
				else
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
			    UIUtil.EnableToolbarButton(Toolbar1, "结构查询", true);
			    UIUtil.EnableToolbarButton(Toolbar1, "工艺查询", true);
			    UIUtil.EnableToolbarButton(Toolbar1, "相关记录", true);
			}
			
			// Print and Output stay disabled until another frame sets Session["OutputPrint"].
			if(Session["OutputPrint"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"打印",false);
				UIUtil.EnableToolbarButton(Toolbar1,"输出",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"打印",true);
				UIUtil.EnableToolbarButton(Toolbar1,"输出",true);
			}

			// The event is moved into the session, and the form action is reset to the bare page
			// URL so later postbacks do not carry Event=... again.
			if (Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"itembase_top.action=\"itembase_top.aspx\"");
			}



			// Search and Filter relabel their button to "全部" so that the next click takes the
			// show-all branch in Toolbar1_ButtonClick; every case then refreshes the middle list
			// frame or switches toolbars.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search": //搜索
						Microsoft.Web.UI.WebControls.ToolbarButton btn=getSender(Toolbar1,"btnSearch");
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
						break;		
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton btn_filter=getSender(Toolbar1,"btnFilter");
						btn_filter.Text="全部";
						btn_filter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
						break;
					// After deleting, Event becomes "ShowAll" for the refreshed middle list, and
					// the right frame reloads the empty edit page.
					case "Delete":
						Delete();
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_right\"].location=\"item_right_edit.aspx\"");
						break;
					// Shows the add toolbar and clears Event so the switch runs only once;
					// Editbrush does the same with the edit toolbar.
					case "brush":
						Toolbar1.Visible = false;
						Toolbar3.Visible = true;
						Session["Event"]=null;
						Session["Edit"]="Edit";
						break;
					case "Editbrush":
						Toolbar1.Visible = false;
						Toolbar2.Visible = true;
						Session["Event"]=null;
						break;
					// Unlike the other toolbar cases, this one leaves Session["Event"] set.
					case "Add_Change_Editbrush"://解决添加信息出现乱界面问题
						Toolbar1.Visible=false;
						Toolbar2.Visible=true;
						Toolbar3.Visible=false;
						Session["Edit"]="Edit";
						break;
				}
			}

		}

		/// <summary>
		/// Registers a client script that sends FormName to action when the user confirms and to
		/// actionAdd when the user cancels.
		/// </summary>
		private void Confirm(System.Web.UI.Page page,
			string description,
			string FormName,
			string action,
			string actionAdd)
		{

			String script;

			// Escapes quotes, CR and LF so the text fits inside a JavaScript string literal; for
			// example a"b becomes a\"b.
			string scriptdescription=description.Replace("\"","\\\"");
			scriptdescription=scriptdescription.Replace("\r","\\r");
			scriptdescription=scriptdescription.Replace("\n","\\n");
			script = "<script language=javascript>\n";
			script = script + "\tif (window.confirm(\"" + scriptdescription +"\")==true)\n";
			script += "\t{\n";
			script += "\t\t"+FormName+".location=\""+action+"\";\n";
			script += "\t}\n";
			script += "   else \n { \n";
			script += "    "+FormName+".location=\""+actionAdd+"\";\n";
			script += "  }\n";
			script += "<";
			script += "/script>"; 



			// The script key is the current time text plus the first counter value not yet
			// registered, so several blocks in one request get distinct keys.
			String randomStr = System.DateTime.Now.ToString();	// DO NOT Change
			int secCounter = 0;						// DO NOT Change
			for(;secCounter<10000;secCounter++)		// DO NOT Change
				if(!page.IsClientScriptBlockRegistered(randomStr+secCounter.ToString()))		// DO NOT Change
					break;								// DO NOT Change

			page.RegisterClientScriptBlock(randomStr+secCounter.ToString(),script);		// DO NOT Change
		
		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The designer wiring runs before base.OnInit, so the Load and click handlers are attached
		/// before Load fires.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    

			this.Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick+=new EventHandler(Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick+=new EventHandler(Toolbar3_ButtonClick);
			this.Load+=new EventHandler(Page_Load);
		}
		#endregion
		/// <summary>
		/// Buttons are recognised by the text of sender.ToString(), such as "ToolbarButton -
		/// btnSearch"; every check is a separate if, so each one is tested on every click.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e) 
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			Microsoft.Web.UI.WebControls.ToolbarButton btn;
			if (sender.ToString()=="ToolbarButton - btnSearch") //搜索
			{
                btn=getSender(Toolbar1,"btnSearch");
				// The label shows the mode: "搜索" opens the search dialog, while "全部" (set after a
				// search) restores the label and asks the middle frame to show all rows.
				if (btn.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"item_search_dialog.aspx",320,140,"itembase_top");
				}
				else //全部按钮
				{
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
				}
			}
			if (sender.ToString()=="ToolbarButton - btnFilter") //筛选
			{
				btn=getSender(Toolbar1,"btnFilter");
				if (btn.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"itembase_filter_dialog.aspx",385,320,"itembase_top");
				}
				else //全部按钮
				{
					btn.Text="筛选";
					btn.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
				}
			}
			// Switches to the add toolbar. If the current category (MenuID) has a default value,
			// the user is asked whether to open the add page with ID=Add_Default; otherwise the
			// plain add page loads.
			if (sender.ToString()=="ToolbarButton - btnAdd") //添加
			{
				Toolbar1.Visible = false;
				Toolbar3.Visible = true;
				Session["Edit"]="Edit";
				/////////////////////////////////
				// 添加快速建立项目，在添加按钮，增加确认菜单，如果选择快速建立，
				// 是根据当前的菜单编号，读 数据库，如果该菜单节点存在缺省值，读取，否则按常规
				// 进行添加操作
				/////////////////////////////////
				string szTemp="";
				if(Session["MenuID"]!=null)
				{
					SqlCommand Sqlcommand_project=new SqlCommand();
					Sqlcommand_project.Connection=this.sqlConnection1;
					sqlConnection1.Open();
					Sqlcommand_project.CommandText="select 缺省值 FROM 物料档案_物料分类 where 分类编号=@MenuID";
					Sqlcommand_project.Parameters.Add("@MenuID",SqlDbType.NVarChar).Value=Session["MenuID"].ToString();
					
					System.Data.SqlClient.SqlDataReader reader=Sqlcommand_project.ExecuteReader();
					
					{
					// Only the first matching row's default is used; an empty value counts as no
					// default.
					if(reader.Read())
						{
							szTemp=reader[0].ToString();
						}
						reader.Close();
					}

					sqlConnection1.Close();
				}
				if(szTemp!="")
				{
					Confirm(this,"是否使用快速建立缺省值？","parent.frames[\"frame_right\"]","item_right_add.aspx?ID=Add_Default","item_right_add.aspx");
				}
				else
				{
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_right\"].location=\"item_right_add.aspx\"");
				}
			}
			if (sender.ToString()=="ToolbarButton - btnEdit") //修改
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Session["Edit"]="Edit";
				Session["Event"]="Edit";
				// State_NO_Repeat is cleared before the right frame's edit form is submitted with
				// Event "Edit".
				Session["State_NO_Repeat"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].item_right_edit");
			}
			if (sender.ToString()=="ToolbarButton - btnDelete") //删除
			{
				// A nonzero result (1604) means the item is still referenced elsewhere, so its
				// alert text is shown and no confirm is offered.
				int b=IfDelete();
				if(b!=0)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(b));
					return;
				}
				if (Session["EditID"]!=null)
				{
					// A single item (EditID, or a selection whose upper bound is 0) gets message
					// 1008; several items get 1009. Confirming reloads this page with
					// Event=Delete, and Page_Load then calls Delete.
					JSUtil.Confirm(this,new ZenberiaDataBase().Info(1008),"parent.frames[\"frame_top\"].itembase_top","itembase_top.aspx?Event=Delete");
					return;
				}
				string[] dataGridSelection=(string[])Session["DataGridSelection"];
				if (dataGridSelection.GetUpperBound(0)==0) //单记录
				{
					JSUtil.Confirm(this,new ZenberiaDataBase().Info(1008),"parent.frames[\"frame_top\"].itembase_top","itembase_top.aspx?Event=Delete");
					return;
				}
				JSUtil.Confirm(this,new ZenberiaDataBase().Info(1009),"parent.frames[\"frame_top\"].itembase_top","itembase_top.aspx?Event=Delete");
			}
			if (sender.ToString()=="ToolbarButton - btnSetup") //高级查询
			{
				// Advanced query, structure, process and related-record buttons only open dialogs
				// or windows; they change no session state.
				JSUtil.OpenDialog(this,"item_setup_dialog.aspx",350,285,"parent.frames[\"frame_middle\"].itembase_middle");
			}
			if (sender.ToString()=="ToolbarButton - btnStructure") //结构
			{
				JSUtil.OpenDialog(this,"item_structure_dialog.aspx",460,340);
			}
			if (sender.ToString()=="ToolbarButton - btnArt") //工艺
			{
				JSUtil.OpenDialog(this,"item_art_dialog.aspx",700,500);
			}
			if (sender.ToString()=="ToolbarButton - btnCorrelation") //相关记录
			{
				JSUtil.OpenIEWindowCenter(this, "item_correlation_dialog.aspx", 680, 400);
			}
			// Output and Print record their action in Session["Event"] and let the middle frame do
			// the work on submit.
			if (sender.ToString()=="ToolbarButton - btnOutput") //输出
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
			}
			if (sender.ToString()=="ToolbarButton - btnPrint") //打印
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
			}
			if (sender.ToString()=="ToolbarButton - btnHelp") //帮助
			{
				// A static help page under the brametra folder is preferred; otherwise the
				// database-backed help page is used if it exists.
				if (System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\ProductData\\item\\itembase.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/item/itembase.htm",250);
				else
				{
					if (DBUtil.IsHelpExists("ProductData/item/itembase.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=ProductData/item/itembase.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}
		/// <summary>
		/// Linear scan of the toolbar items by control ID; returns the first match cast to
		/// ToolbarButton.
		/// </summary>
		private Microsoft.Web.UI.WebControls.ToolbarButton getSender(Microsoft.Web.UI.WebControls.Toolbar TB,string sz)
		{
			for (int i = 0; i <= TB.Items.Count; i++)
			{
				if (TB.Items[i].ID==sz)
					return (Microsoft.Web.UI.WebControls.ToolbarButton)TB.Items[i];
			}
			return null;
		}
		/// <summary>
		/// Both edit buttons restore the main toolbar, clear the Edit flag and submit the right
		/// frame's edit form, with Event "NoEdit" for exit or "EditSave" for save.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, EventArgs e) 
		{
			if (sender.ToString()=="ToolbarButton - btnEditExit") //修改：退出
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Session["Edit"]=null;
				Session["Event"]="NoEdit";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].item_right_edit");
			}
			if (sender.ToString()=="ToolbarButton - btnEditSave") //修改：保存
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Session["Event"]="EditSave";
				Session["Edit"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].item_right_edit");
			}
		}
		/// <summary>
		/// Exit goes back to the main toolbar and reloads the right frame's edit page. Next submits
		/// the add form with Event "AddNext" and keeps add mode. Save submits with Event "AddSave"
		/// and returns to the main toolbar.
		/// </summary>
		private void Toolbar3_ButtonClick(object sender, EventArgs e) 
		{
			if (sender.ToString()=="ToolbarButton - btnAddExit") //添加：退出
			{
				Toolbar1.Visible = true;
				Toolbar3.Visible = false;
				Session["Edit"]=null;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_right\"].location=\"item_right_edit.aspx\"");
			}
			if (sender.ToString()=="ToolbarButton - btnAddNext") //添加：下一新建
			{
				Session["Event"]="AddNext";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].item_right_add");
			}
			if (sender.ToString()=="ToolbarButton - btnAddSave") //添加：保存
			{
				Session["Event"]="AddSave";
				Session["Edit"]=null;
				// Edit and Delete are enabled after a save, whatever the grid selection is.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].item_right_add");
				//按钮状态切换
				Toolbar1.Visible=true;
				Toolbar3.Visible=false;
			}
		}
		/// <summary>
		/// Returns 1604 if any item to delete appears as 替代项目 in 物料档案_设计档案, and 0 otherwise,
		/// closing the connection before each return.
		/// </summary>
		private int IfDelete()
		{
			string[] dataGridSelection;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			sqlCommand1.Parameters.Add("@ItemNO",SqlDbType.NVarChar);
			this.sqlConnection1.Open();

			
			//判断是否是由物料编号框传来的值（读入数据的情况）
			if(Session["EditID"]!=null)
			{
				sqlCommand1.CommandText="select count(1) from 物料档案_设计档案 where  替代项目=@ItemNO";
				// The value compared is the item number with a single space put in front of it.
				sqlCommand1.Parameters["@ItemNO"].Value=" "+Session["EditID"].ToString();
				int x=(int)sqlCommand1.ExecuteScalar();
				this.sqlConnection1.Close();
				if(x>0)
				{
					return 1604;
				}else
				{
					return 0;
				}
			}
			
			
			dataGridSelection=((string[])Session["DataGridSelection"]);
			// Stops at the first referenced item in the selection; the rest are not checked.
			for(int i=0;i<=dataGridSelection.GetUpperBound(0);i++)
			{	
					sqlCommand1.CommandText="select count(1) from 物料档案_设计档案 where  替代项目=@ItemNO";
					sqlCommand1.Parameters["@ItemNO"].Value=" "+dataGridSelection[i];
					int x=(int)sqlCommand1.ExecuteScalar();
				if(x>0)
				{
					this.sqlConnection1.Close();
					return 1604;
				}
			}
			
			this.sqlConnection1.Close();
			return 0;
        
		}
	}
}
