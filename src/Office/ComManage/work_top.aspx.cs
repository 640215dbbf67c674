/*
 * Code-behind for a top toolbar frame that sets up Toolbar1 and its dropdown for one
 * office-supplies module, then turns button clicks into client script that drives pages in the
 * sibling frame_main. The module comes from the action query value and is kept in TextBox1. The
 * Event query value is kept in TextBox2 and turns on Edit/Delete for the list that reported a
 * selection. A Session["Event"] value of Search or Filter is consumed once by Page_Load and
 * relayed to the main-frame page. After handling a query value, the client form's action is reset
 * to the bare page URL, so later posts of this form carry no query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;


namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_top 的摘要说明。
	/// </summary>
	public class work_top : System.Web.UI.Page
	{
		protected System.Data.DataTable Table=new DataTable();//建立datatable
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;//工具栏
		/// <summary>
		/// Set only from the action query value (manage, budget, purchase, things, branch, store,
		/// class, pmanage, query). Every handler reads it to pick the main-frame page. Because it
		/// is a posted TextBox, its value comes back with each postback, even after the query
		/// string is gone.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox1;//当前菜单项
		/// <summary>
		/// Set from the Event query value. Only the delete handler reads it, so Delete targets the
		/// list that last reported an event, not the module in TextBox1.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox2;//当前状态
		protected string[] strShowFields;//显示字段
		/// <summary>
		/// The dropdown hosted in the toolbar. It is filled with category names on first load, or
		/// with approval states in query mode. It is also enabled and disabled as toolbar item
		/// "btnToolbar".
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList btnToolbar;
		/// <summary>
		/// Runs three independent stages in a fixed order: the first-load setup, then the action
		/// and Event query values, then the pending Session["Event"]. The order matters because the
		/// query stage enables buttons that the first-load stage has just disabled.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
						
			// First request only. On postbacks the category query, the dropdown fill and the
			// button disabling are skipped.
			if (! IsPostBack)
			{

				DBZenberia conn=new DBZenberia();
				// Loads distinct name/number pairs ordered by number. A name stored under two
				// numbers therefore yields two rows.
				conn.ExecuteSelectCommand("SELECT  DISTINCT 类别名称, 类别编号 FROM 协同办公_用品类别 order by 类别编号 ","协同办公_用品类别");
				DataTable tb=conn.theDataSet.Tables["协同办公_用品类别"];
				if (tb.Rows.Count>0)
				{
					// When at least one category exists, asks the client to submit this frame's
					// own work_top form. The resulting request is a postback, so this block does
					// not run for it.
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].work_top");
				}
				for (int i=0;i<tb.Rows.Count;i++)
				{						

					// The category name is used as both text and value, so the category number is
					// not carried into the dropdown.
					ListItem objListItem2 = new ListItem(tb.Rows[i]["类别名称"].ToString(), tb.Rows[i]["类别名称"].ToString());
					btnToolbar.Items.Add(objListItem2);

				}

				TextBox1.Text="";   
				TextBox2.Text="";
				// All six buttons start disabled. The action and Event stages below re-enable the
				// ones the current module and selection allow.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnToolbar",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
			}
			
			// Any action value first enables Filter and Search. Unknown values set no module, but
			// they still get the action reset at the end.
			if(Request.QueryString["action"]!=null)							//判断url有无传过来的值
			{
				
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				if(Request.QueryString["action"].ToString()=="manage")
				{
					TextBox1.Text="manage";
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnToolbar",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",true);
						
				}
				else if(Request.QueryString["action"].ToString()=="budget")
				{
					// RemoveAt shifts later items down, so these three calls remove the items
					// originally at indices 2, 4 and 5.
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(3);
					Toolbar1.Items.RemoveAt(3);
					TextBox1.Text="budget";
				}
				else if(Request.QueryString["action"].ToString()=="purchase")
				{
					// Purchase mode turns Filter and Search back off after the shared enable
					// above.
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
					TextBox1.Text="purchase";	

				}
				else if(Request.QueryString["action"].ToString()=="things")
				{
					// With the index shift, this removes the items originally at 2, 3 and 5. The
					// query branch uses the same sequence.
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(3);
					TextBox1.Text="things";
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnToolbar",true);
				}
				else if(Request.QueryString["action"]=="branch")
				{
					// Four removals at the same index drop the items originally at 2 through 5.
					// The store branch does the same.
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					TextBox1.Text="branch";
				}
				else if(Request.QueryString["action"].ToString()=="store")
				{
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					TextBox1.Text="store";	

				}
				else if(Request.QueryString["action"].ToString()=="class")
				{
					TextBox1.Text="class";		
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnToolbar",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",true);		

				}
				else if(Request.QueryString["action"].ToString()=="pmanage")
				{
					// A single removal of the item at index 4. Unlike the other branches, no
					// earlier removal shifts it.
					Toolbar1.Items.RemoveAt(4);
					TextBox1.Text="pmanage";		
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",true);		

				}
				else if(Request.QueryString["action"].ToString()=="query")
				{
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(2);
					Toolbar1.Items.RemoveAt(3);
					TextBox1.Text="query";
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnToolbar",true);

					// The count is captured first because Count shrinks on each removal. With 4
					// items, k=4 and the loop removes index 1 three times, leaving only item 0.
					// With 0 or 1 items it does nothing.
					int k=btnToolbar.Items.Count;
					for(int j=1;j<k;j++)
					{
						btnToolbar.Items.RemoveAt(1);

					}


					// The category names are replaced by approval states, which are added after
					// the surviving first item.
					ListItem objList1 = new ListItem("未审批", "未审批");
					btnToolbar.Items.Add(objList1);


					ListItem objList2 = new ListItem("审批中", "审批中");
					btnToolbar.Items.Add(objList2);



					ListItem objList3 = new ListItem("已同意", "已同意");
					btnToolbar.Items.Add(objList3);


					ListItem objList4 = new ListItem("未同意", "未同意");
					btnToolbar.Items.Add(objList4);

					ListItem objList5 = new ListItem("已退出", "已退出");
					btnToolbar.Items.Add(objList5);
				}
				// Sets the client form's action to the plain page URL, so the next post of
				// work_top does not resend action and does not rerun the toolbar removals.
				JSUtil.ExecuteBlock(this,"work_top.action='work_top.aspx'");	
			}
			// Records which list raised the event. Manage, class and pmanage enable Edit and
			// Delete; budget enables only Edit; the other values just record the name.
			if(Request.QueryString["Event"]!=null) //判断url有无传过来的值
			{
								
				switch(Request.QueryString["Event"].ToString())
				{
					case "manage":
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
						TextBox2.Text="manage";
						
						break;
					
					case "budget":
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
						TextBox2.Text="budget";
						break;	
					case "purchase":
						TextBox2.Text="purchase";
						break;	
					
					case "things":
						TextBox2.Text="things";
						break;
					case "branch":
						TextBox2.Text="branch";
						break;
					case "store":
						TextBox2.Text="store";
						break;
					case "class":
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
						TextBox2.Text="class";
						break;
					case "pmanage":

						TextBox2.Text="pmanage";
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
						break;	
					
					case "query":
						TextBox2.Text="query";
						break;
					default:

						break;
				}
				// The form action is reset here too, so the Event value is not resent on the next
				// post.
				JSUtil.ExecuteBlock(this,"work_top.action='work_top.aspx'");	
			}
			// Handles a pending Search or Filter request. The matching button's caption becomes
			// 全部, which makes its next click clear the search or filter instead of opening the
			// dialog again.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton toolbarBtn2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						toolbarBtn2.Text="全部";
						toolbarBtn2.ImageUrl="../../images/all.png";

						if(TextBox1.Text!=null)
						{
							if(TextBox1.Text.ToString()=="manage")
							{
								// Submits the main-frame form of the current module with
								// Event=Search. Each module maps to one page; query and pmanage go
								// to the purchase_query and purchase_manage pages.
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=Search");

							}
							else if(TextBox1.Text.ToString()=="budget")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_budget","work_main_budget.aspx?Event=Search");

							}							
							else if(TextBox1.Text.ToString()=="purchase")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase","work_main_purchase.aspx?Event=Search");
							}
							else if(TextBox1.Text.ToString()=="things")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_things","work_main_things.aspx?Event=Search");

							}
							else if(TextBox1.Text.ToString()=="branch")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_branch","work_main_branch.aspx?Event=Search");

							}
							else if(TextBox1.Text.ToString()=="store")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_store","work_main_store.aspx?Event=Search");
							}
							else if(TextBox1.Text.ToString()=="class")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=Search");

							}
							else if(TextBox1.Text.ToString()=="query")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_query","work_main_purchase_query.aspx?Event=Search");
								
							}
							else if(TextBox1.Text.ToString()=="pmanage")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=Search");
								
							}
						}
						break;
					// Same routing as Search, but it marks the Filter button and sends
					// Event=Filter.
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton toolbarBtn1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						toolbarBtn1.Text="全部";
						toolbarBtn1.ImageUrl="../../images/all.png";

						//处于筛选状态
						if(TextBox1.Text!=null)
						{
							if(TextBox1.Text.ToString()=="manage")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=Filter");

							}
							else if(TextBox1.Text.ToString()=="budget")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_budget","work_main_budget.aspx?Event=Filter");

							}							
							else if(TextBox1.Text.ToString()=="purchase")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase","work_main_purchase.aspx?Event=Filter");
							}
							else if(TextBox1.Text.ToString()=="things")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_things","work_main_things.aspx?Event=Filter");

							}
							else if(TextBox1.Text.ToString()=="branch")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_branch","work_main_branch.aspx?Event=Filter");

							}
							else if(TextBox1.Text.ToString()=="store")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_store","work_main_store.aspx?Event=Filter");
							}
							else if(TextBox1.Text.ToString()=="class")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=Filter");

							}
							else if(TextBox1.Text.ToString()=="query")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_query","work_main_purchase_query.aspx?Event=Filter");
								
							}
							else if(TextBox1.Text.ToString()=="pmanage")
							{
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=Filter");
								
							}
						}
						break;
					default:

						break;
				}
				// Cleared after handling, so the relay happens once and not on every later load.
				Session["Event"]=null;
			}


		}
		/// <summary>
		/// Index 0 clears Session["btnToolbar"]; any other index stores the selected item's text
		/// there. Either way, only the manage, class, things and pmanage modules reload their
		/// main-frame page with a plain URL. Other modules change the session value without a
		/// reload.
		/// </summary>
		private void btnToolbar_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(TextBox1.Text!=null)
			{
				if(btnToolbar.SelectedIndex==0)
				{
					Session["btnToolbar"]=null;
					if(TextBox1.Text=="manage")
					{
                   
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_manage.aspx'");

					}
					else if(TextBox1.Text=="class")
					{
                       
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_class.aspx'");
					}
					else if(TextBox1.Text=="things")
					{
                       
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_things.aspx'");
					}
					else if(TextBox1.Text=="pmanage")
					{
                       
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_purchase_manage.aspx'");
					}
				}
				else
				{
					
					// The text, not the value, is stored. For categories both are the name, and
					// for query mode both are the state.
					Session["btnToolbar"]=btnToolbar.Items[btnToolbar.SelectedIndex].Text.ToString();
					if(TextBox1.Text=="manage")
					{
                   
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_manage.aspx'");

					}
					else if(TextBox1.Text=="class")
					{
                       
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_class.aspx'");
					}
					else if(TextBox1.Text=="things")
					{
                       
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_things.aspx'");
					}
					else if(TextBox1.Text=="pmanage")
					{
                       
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='work_main_purchase_manage.aspx'");
					}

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
			// InitializeComponent runs before base.OnInit so the Load, ButtonClick and
			// SelectedIndexChanged handlers are attached before the page raises them.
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
			this.btnToolbar.SelectedIndexChanged += new System.EventHandler(this.btnToolbar_SelectedIndexChanged);

		}
		#endregion

		/// <summary>
		/// Identifies the clicked button by comparing sender.ToString() with the form
		/// "ToolbarButton - btnX". The checks are separate if statements, so each click is tested
		/// against every button name in turn.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Fetched before the filter check because its caption decides between opening the
			// filter dialog and leaving filter mode.
			Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
			//筛选
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				// The caption 筛选 means no filter is active. Page_Load changes it to 全部 once a
				// filter has been applied.
				if (theToolbarButton.Text=="筛选")
				{
					//定义要传过去的变量
					string[] sParaContext=new string[3];
					// Slot 0 holds the display captions, slot 1 the matching column expressions in
					// the same order, and slot 2 the FROM source. For manage that is six captions
					// against six columns over a join of stock and category tables.
					if(TextBox1.Text.ToString()!=null)
					{
						if (TextBox1.Text.ToString()=="manage")
						{
							//显示库存查询  办公用品名称,所属类别,', '规格,单位,入库数量,仓库数量
							sParaContext[0]="办公用品名称,所属类别,规格,单位,领用,库存";
							sParaContext[1]="协同办公_用品库存.用品名称 ,协同办公_用品类别.类别名称,规格,单位,入库数量,仓库数量";
							sParaContext[2]="协同办公_用品库存 left outer join 协同办公_用品类别 on (协同办公_用品库存.类别编号=协同办公_用品类别.类别编号)";
												
							// Passes the column lists through Session, because the dialog opened
							// below is a static page that receives only its URL.
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="budget")
						{
							//显示计划预算
							sParaContext[0]="部门名称,年月,预算金额,实际领用金额";
							sParaContext[1]="部门名称,年月,预算金额,实际领用金额";
							sParaContext[2]="协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
												
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="purchase")
						{
							//显示我的用品管理
							sParaContext[0]="部门,姓名,出差地点,开始日期,结束日期,状态";
							sParaContext[1]="基础信息_部门编号.部门名称 ,基础信息_员工编号.员工姓名,处理事宜,开始日期,结束日期,协同办公_考勤登记.状态";
							sParaContext[2]="基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 INNER JOIN 协同办公_考勤登记 ON 基础信息_员工编号.用户帐号 = 协同办公_考勤登记.用户帐号 ";
												
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="things")
						{
							//显示用品库存
							sParaContext[0]="用品名称,类别名称,库存";
							sParaContext[1]="用品名称,类别名称 ,仓库数量";
							// Here the source is a comma-separated list of four tables with no
							// join condition in this string.
							sParaContext[2]="协同办公_用品库存,协同办公_用品登记,协同办公_用品采购子表,协同办公_用品类别 ";
												
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="branch")
						{
							//显示预算统计
							sParaContext[0]="部门名称,年月,预算金额,实际领用金额";
							sParaContext[1]="部门名称,年月,预算金额,实际领用金额";
							sParaContext[2]="协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
												
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="store")
						{
							//显示库存统计
							sParaContext[0]="用品名称,报警设置,当前库存";
							sParaContext[1]="用品名称,库存报警,仓库数量";
							sParaContext[2]="协同办公_用品库存";
												
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="class")
						{
							//显示用品类别
							sParaContext[0]="类别编号,类别名称";
							sParaContext[1]="类别编号,类别名称";
							sParaContext[2]="协同办公_用品类别";
												
							Session["strContext"]=sParaContext;
						}
						else if(TextBox1.Text.ToString()=="pmanage")
						{
							//显示用品采购
							sParaContext[0]="采购入库单号,经办人,备注说明,登记日期";
							sParaContext[1]="采购入库单号,经办人,备注说明,登记日期";
							// This branch and the query branch do not assign Session themselves.
							// They rely on the shared assignment after the if chain.
							sParaContext[2]="协同办公_用品采购主表";
						}
						else if(TextBox1.Text.ToString()=="query")
						{
							//显示采购查询
							sParaContext[0]="申请序号,申请人,申请时间,申请部门,申请事由,审批否";
							sParaContext[1]="申请序号,申请人,申请时间,申请部门,申请事由,审批否";
							sParaContext[2]="协同办公_事务申请";
						}
						}
					// The array is stored even when no section matched; the filter page then
					// receives an array whose three slots are all null.
					Session["strContext"]=sParaContext;
					//打开新窗口
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",385,320,"parent.frames[\"frame_top\"].work_top");
				}
				else
				{
					//退出筛选状态
					theToolbarButton.Text="筛选";
					// Leaving filter mode restores the caption and icon, then asks the module's
					// main-frame page to show all rows with Event=ShowAll.
					theToolbarButton.ImageUrl="../../images/filter.png";
					if(TextBox1.Text.ToString()!=null)
					{
						if(TextBox1.Text.ToString()=="manage")
						{

							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=ShowAll");

						}
						else if(TextBox1.Text.ToString()=="budget")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_budget","work_main_budget.aspx?Event=ShowAll");

						}							
						else if(TextBox1.Text.ToString()=="purchase")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase","work_main_purchase.aspx?Event=ShowAll");
						}
						else if(TextBox1.Text.ToString()=="things")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_things","work_main_things.aspx?Event=ShowAll");

						}
						else if(TextBox1.Text.ToString()=="branch")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_branch","work_main_branch.aspx?Event=ShowAll");

						}
						else if(TextBox1.Text.ToString()=="store")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_store","work_main_store.aspx?Event=ShowAll");
						}
						else if(TextBox1.Text.ToString()=="class")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=ShowAll");

						}
						else if(TextBox1.Text.ToString()=="query")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_query","work_main_purchase_query.aspx?Event=ShowAll");
						}
						else if(TextBox1.Text.ToString()=="pmanage")
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=ShowAll");
						}
					}


				}
		
			}
		
			//添加记录
			if((sender.ToString()=="ToolbarButton - btnAdd")&& TextBox1.Text!=null)
			{
				// Clears any previous selection before an add dialog opens. Only manage, pmanage
				// and class have an add dialog.
				Session["Selection"]=null;
				if(TextBox1.Text.ToString()=="manage")
				{

					// The last two arguments name the main-frame form and the URL with
					// Event=ShowAll, which the dialog call is given for refreshing the list after
					// an add.
					JSUtil.OpenDialog(this,"work_main_manage_add_dialog.aspx",430,260,"parent.frames[\"frame_main\"].work_main_manage", "work_main_manage.aspx?Event=ShowAll");
				}
				else if(TextBox1.Text.ToString()=="pmanage")
				{
					JSUtil.OpenDialog(this,"work_main_purchase_manage_add.aspx?Event=btnAdd",465,320,"parent.frames[\"frame_main\"].work_main_purchase_manage", "work_main_purchase_manage.aspx?Event=ShowAll");
					
				}
				else if(TextBox1.Text.ToString()=="class")
				{
					JSUtil.OpenDialog(this,"work_main_class_add_dialog.aspx",250,200,"parent.frames[\"frame_main\"].work_main_class", "work_main_class.aspx?Event=ShowAll");
				}
				JSUtil.ExecuteBlock(this,"work_top.action='work_top.aspx'");	
			}
		
			//修改记录
			if((sender.ToString()=="ToolbarButton - btnEdit")&& TextBox1.Text!=null)
			{
				// Edit is routed by the current module in TextBox1. Only manage, pmanage and class
				// respond; the others still get the action reset.
				if(TextBox1.Text.ToString()=="manage")
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=btnEdit");
				}
				else if(TextBox1.Text.ToString()=="pmanage")
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=btnEdit");
				}
				else if(TextBox1.Text.ToString()=="class")
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=btnEdit");
				}
				JSUtil.ExecuteBlock(this,"work_top.action='work_top.aspx'");	 
			}

			//删除记录
			if((sender.ToString()=="ToolbarButton - btnDelete")&& TextBox2.Text!=null)
			{
				// Delete is routed by TextBox2, the list that last reported an Event, and sends
				// Event=delete to that page.
				if(TextBox2.Text.ToString()=="manage")
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=delete");
				}
				else if(TextBox2.Text.ToString()=="pmanage")
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=delete");
				}
				else if(TextBox2.Text.ToString()=="class")
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=delete");
				}
				JSUtil.ExecuteBlock(this,"work_top.action='work_top.aspx'");	
			}
		
			//搜索功能
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton toolbarBtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// Same caption toggle as Filter. 搜索 opens the search dialog with this frame's form
				// as return target; any other caption restores 搜索 and shows all rows.
				if (toolbarBtn.Text=="搜索")
				{	//打开查询记录窗口			
			
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/search.htm",320,140,"parent.frames[\"frame_top\"].work_top");

				}
				else
				{
					//退出搜索状态
					toolbarBtn.Text="搜索";
					toolbarBtn.ImageUrl="../../images/search.png";
					// Unlike the filter branch, there is no null check on TextBox1 here; an
					// unknown module just submits nothing.
					if(TextBox1.Text.ToString()=="manage")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=ShowAll");

					}
					else if(TextBox1.Text.ToString()=="budget")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_budget","work_main_budget.aspx?Event=ShowAll");

					}							
					else if(TextBox1.Text.ToString()=="purchase")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase","work_main_purchase.aspx?Event=ShowAll");
					}
					else if(TextBox1.Text.ToString()=="things")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_things","work_main_things.aspx?Event=ShowAll");

					}
					else if(TextBox1.Text.ToString()=="branch")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_branch","work_main_branch.aspx?Event=ShowAll");

					}
					else if(TextBox1.Text.ToString()=="store")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_store","work_main_store.aspx?Event=ShowAll");
					}
					else if(TextBox1.Text.ToString()=="class")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=ShowAll");

					}
					else if(TextBox1.Text.ToString()=="query")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_query","work_main_purchase_query.aspx?Event=ShowAll");
					}
					else if(TextBox1.Text.ToString()=="pmanage")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=ShowAll");
					}
				}
			}
		
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				//打开帮助文件
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\Office\ComManage\work.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Office/ComManage/work.htm",250);
				}
				else if(DBUtil.IsHelpExists("Office/ComManage/work.aspx"))
				{
                    JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=Office/ComManage/work.aspx",250);
				}
				else
				{
					ZenberiaDataBase infosay=new ZenberiaDataBase();
					JSUtil.Alert(this,infosay.Info(1400));
				}
			}
		
			//退出事件
			if(sender.ToString()=="ToolbarButton - btnExit")
			{

				// Exit closes the parent window through client script.
				JSUtil.CloseParent(this);
			}

		}
	
	}
}
