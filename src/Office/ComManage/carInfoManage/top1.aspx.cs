/*
 * Runs the top toolbar frame of the vehicle management module. A menu caption arriving in the
 * query string loads the matching page into the sibling "main" frame and stores a numeric section
 * code in ViewState["nCarNO"]. The toolbar click handlers branch on that code to open the shared
 * filter dialog, open add or edit pages and dialogs, or submit the main frame's form after setting
 * Session["Event"] for that page to read. Sections 3, 4 and 5 show Toolbar2 instead of Toolbar1,
 * and the add and edit pages of sections 1 and 2 swap in Toolbar3 until Save or Quit is clicked.
 */
namespace brametra.Office.ComManage.carInfoManage
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class top1 : System.Web.UI.Page
	{
		/// <summary>
		/// Toolbar1 is the default toolbar; its btnFilter caption also holds the filter state that
		/// Toolbar2's handler reads and flips.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		/// <summary>
		/// Copied from ViewState["RowInfo"] just before an edit URL is built; the field itself is
		/// not kept between requests.
		/// </summary>
		protected string RowInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load Toolbar1 is shown alone and the section defaults to 1; later postbacks
			// keep whatever code ViewState already holds.
			if (!IsPostBack)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				ViewState["nCarNO"]="1";
			}
			// A selected row key arriving as strNumber is kept in ViewState so that a later Edit
			// click can use it, and the form's action is pointed back at top.aspx.
			if (Request.QueryString["strNumber"]!=null)
			{
				this.ViewState["RowInfo"]=Request.QueryString["strNumber"].ToString();
				JSUtil.ExecuteBlock(this, "window.document.top1.action=\"top.aspx?\"");
			}
			
			// nCarNO carries a menu caption here, not a number. Each known caption redirects the
			// main frame and stores the code the click handlers switch on; an unknown caption
			// changes nothing.
			if(Request.QueryString["nCarNO"]!=null)
			{
				try{}
				finally
				{
					switch(Request.QueryString["nCarNO"].ToString())
				{
					case "车辆信息管理"://进入主车辆管理页面
						this.ViewState["nCarNO"]="1";
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main.aspx\"");
						break;
					case "车辆油耗管"://进入油耗时间表
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_oil.aspx\"");
						this.ViewState["nCarNO"]="2";
						break;
					case "补贴情况查询"://进入补贴查询界面
						// Sections 3, 4 and 5 are query views, so Toolbar2 replaces Toolbar1.
						Toolbar2.Visible=true;
						Toolbar1.Visible=false;
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_Subsidy.aspx\"");
						this.ViewState["nCarNO"]="3";
						break;
					case "维修情况查询"://进入维修情况查询界面
						Toolbar2.Visible=true;
						Toolbar1.Visible=false;
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_service.aspx\"");
						this.ViewState["nCarNO"]="4";
						break;
					case "用车登记查询"://进入用车登记查询界面
						Toolbar2.Visible=true;
						Toolbar1.Visible=false;
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_Register.aspx\"");
						this.ViewState["nCarNO"]="5";
						break;
					case "车辆类型管理"://进入车辆类型管理界面
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_carType.aspx\"");
						this.ViewState["nCarNO"]="6";
						break;
					case "车辆状态管"://进入车辆状态管理界面
						JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_carState.aspx\"");
						this.ViewState["nCarNO"]="7";
						break;
				}
			}
			// 在此处放置用户代码以初始化页面
			JSUtil.ExecuteBlock(this, "window.document.top1.action=\"top.aspx?\";");
		}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load and the three click handlers
		/// are attached before the page raises Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.ID = "top1";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by sender.ToString(), which the comparisons expect to be
		/// "ToolbarButton - " followed by the button ID. The help button has no action, and a click
		/// with no section code in ViewState does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//修改ToolBar1按钮的功能
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
			}
				//筛选按钮
			else if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				if(this.ViewState["nCarNO"]!=null)
				{
					try{}
					finally
					{
						switch(this.ViewState["nCarNO"].ToString())
						{
							// The button caption is the filter state: 筛选 means unfiltered. The
							// first click opens the filter dialog and relabels the button 全部. The
							// next click relabels it 筛选 and asks the list to show all rows.
							case "1":	//车辆管理记录筛选
								ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn.Text == "筛选") 
								{
									btn.Text = "全部";
									btn.ImageUrl = "../../../images/all.png";
									// Filter context read by filter.htm through
									// Session["strContext"]. Index 0 holds the display column
									// names, 1 the matching qualified columns in the same order, 2
									// the FROM tables, and 3 an extra WHERE condition, left null
									// here.
									string[] strCons = new string[4];
									strCons[0]="号牌号码,车辆类型,厂牌型号,核定载客,发证日期,车辆状态";
									strCons[1]="协同办公_车辆登记表.号牌号码,协同办公_车辆登记表.车辆类型,协同办公_车辆登记表.厂牌型号,协同办公_车辆登记表.核定载客,协同办公_车辆登记表.发证日期,协同办公_车辆登记表.车辆状态";
									strCons[2]="协同办公_车辆登记表";
									Session["strContext"]=strCons;
									// The last argument names the form in the main frame that the
									// dialog targets. The frame path differs for each section.
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn.Text = "筛选";
									btn.ImageUrl = "../../../images/filter.png";
									//设置session对象记录解除筛选
									Session.Add("Event", "ShowAll");
									// Submits the main frame's list form, so its postback sees
									// Event set to ShowAll.
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main");//回发弹出界面值
								}
								break;
							case "2":	//车辆油耗记录筛选
								ToolbarButton btn1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn1.Text == "筛选") 
								{
									btn1.Text = "全部";
									btn1.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="日期,路码表读数,里程数,加油量,金额,加油人";
									strCons[1]="协同办公_车辆油耗登记表.日期,协同办公_车辆油耗登记表.路码表读数,协同办公_车辆油耗登记表.里程数,协同办公_车辆油耗登记表.加油量,协同办公_车辆油耗登记表.金额,协同办公_车辆油耗登记表.加油人";
									strCons[2]="协同办公_车辆油耗登记表";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_oil" );//弹出界面									
								} 
								else //3.将所有记录显示
								{
									btn1.Text = "筛选";
									btn1.ImageUrl = "../../../images/filter.png";
									//设置session对象记录解除筛选
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_oil");//回发弹出界面值
								}
								break;
							case "4":	//对维修信息进行筛选
								ToolbarButton btn4 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn4.Text == "筛选") 
								{
									btn4.Text = "全部";
									btn4.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="车辆序号,维修日期,修理项目,修理费用,登记人";
									strCons[1]="协同办公_车辆维修登记.车辆序号,协同办公_车辆维修登记.维修日期,协同办公_车辆维修登记.修理项目,协同办公_车辆维修登记.修理费用,协同办公_事务登记.登记人";
									strCons[2]="协同办公_车辆维修登记  ,协同办公_事务登记";
									// Unlike the other sections, maintenance records are limited
									// to those registered by the current user. The two tables are
									// joined on 登记序号, and Session["uid"] is embedded with each
									// single quote doubled so it stays inside the SQL string
									// literal. For example, o'neil becomes o''neil.
									strCons[3]="协同办公_车辆维修登记.登记序号 = 协同办公_事务登记.登记序号 and   协同办公_事务登记.登记人='"+Convert.ToString(Session["uid"]).Replace("'","''")+"'  ";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_service" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn4.Text = "筛选";
									btn4.ImageUrl = "../../../images/filter.png";
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_service");//回发弹出界面值
								}
								break;
							case "6":	//对车辆类型进行筛选
								ToolbarButton btn6 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn6.Text == "筛选") 
								{
									btn6.Text = "全部";
									btn6.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="类型型号,类型名称";
									strCons[1]="协同办公_车辆类型表.类型型号,协同办公_车辆类型表.类型名称";
									strCons[2]="协同办公_车辆类型表";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_carType" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn6.Text = "筛选";
									btn6.ImageUrl = "../../../images/filter.png";
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_carType");//回发弹出界面值
								}
								break;
							case "7":	//对车辆状态进行筛选
								ToolbarButton btn7 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn7.Text == "筛选") 
								{
									btn7.Text = "全部";
									btn7.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="状态型号,状态名称,状态类型";
									strCons[1]="协同办公_车辆状态管理.状态型号,协同办公_车辆状态管理.状态名称,协同办公_车辆状态管理.状态类型";
									strCons[2]="协同办公_车辆状态管理";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_carState" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn7.Text = "筛选";
									btn7.ImageUrl = "../../../images/filter.png";
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_carState");//回发弹出界面值
								}
								break;
						}
					}
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")//对应于四个模块的添加功能
		{
				// Sections 1 and 2 open a full add page in the main frame and swap Toolbar1 for
				// Toolbar3, whose Save and Quit buttons swap it back. Sections 6 and 7 add through
				// a small dialog. Any other section has no add action.
				if(this.ViewState["nCarNO"]!=null)
				{
					try{}
					finally
					{
						switch(this.ViewState["nCarNO"].ToString())
						{
							case "1":	//车辆管理添加
								this.Toolbar1.Visible=false;
								this.Toolbar3.Visible=true;
								JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_add.aspx?Event='Add1'\"");
								break;
							case "2":	//油耗管理添加
								this.Toolbar1.Visible=false;
								this.Toolbar3.Visible=true;		
								JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_oil_add.aspx?Event=Add2\"");
								break;
							case "6":	//车辆类型添加
								
								JSUtil.OpenDialog(this, "carType.htm", 300, 200, "parent.frames['main'].main_carType");
								break;
							case "7":	//车辆状态添加
								
								JSUtil.OpenDialog(this, "carState.htm", 300, 200, "parent.frames['main'].main_carState");
								break;
						}
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				if(this.ViewState["nCarNO"]!=null)
				{
					try{}
					finally
					{
						switch(this.ViewState["nCarNO"].ToString())
						{
							case "1":	//主车辆信息管理编辑
								// Edit needs a row key seen in an earlier strNumber request,
								// because ViewState keeps it across postbacks. Without one the
								// click does nothing. The key is URL-encoded so characters such as
								// & or spaces survive in the query string.
								if(this.ViewState["RowInfo"] != null)
								{
									RowInfo=(string)this.ViewState["RowInfo"];
									this.Toolbar1.Visible=false;
									this.Toolbar3.Visible=true;
									JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_add.aspx?Event=Edit&strNumber="+Server.UrlEncode(RowInfo)+"\"");
								}
								break;
							case "2":	//车辆油耗时间编辑
								if(this.ViewState["RowInfo"] != null)
								{
									RowInfo=(string)this.ViewState["RowInfo"];
									this.Toolbar1.Visible=false;
									this.Toolbar3.Visible=true;
									JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_oil_add.aspx?Event=Edit&strNumber="+Server.UrlEncode(RowInfo)+"\"");
								}
								break;
							case "6":	//车辆类型编辑
								if(this.ViewState["RowInfo"] != null)
								{
									// The type and state dialogs receive the selected key through
									// Session["RowInfo"] rather than through their URL.
									Session.Add("RowInfo", ViewState["RowInfo"]);
									JSUtil.OpenDialog(this, "carType.htm", 300, 200, "parent.frames['main'].main_carType");
								}
								break;
							case "7":	//车辆状态编辑
								if(this.ViewState["RowInfo"] != null)
								{
									Session.Add("RowInfo", ViewState["RowInfo"]);
									JSUtil.OpenDialog(this, "carState.htm", 300, 200, "parent.frames['main'].main_carState");
								}
								break;
						}
					}
				}
			}
				//删除子表事件
			else if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				if(this.ViewState["nCarNO"]!=null)
				{
					try{}
					finally
					{
						// Deletion happens in the list page. Event is set to DeleteRow and that
						// page's form is submitted, so its postback acts on the row it has
						// selected.
						switch(this.ViewState["nCarNO"].ToString())
						{
							case "1":	//车辆管理删除
								Session["Event"] = "DeleteRow"; //把这个Event置为“DeleteRow”			
								JSUtil.SubmitForm(this, "parent.frames['main'].main"); //进行刷新操作
								break;
							case "2":	//车辆油耗删除
								Session["Event"] = "DeleteRow"; //把这个Event置为“DeleteRow”			
								JSUtil.SubmitForm(this, "parent.frames['main'].main_oil"); //进行刷新操作
								break;
							case "6":	//车辆类型删除
								Session["Event"] = "DeleteRow"; //把这个Event置为“DeleteRow”			
								JSUtil.SubmitForm(this, "parent.frames['main'].main_carType"); //进行刷新操作
								break;
							case "7":	//车辆状态删除
								Session["Event"] = "DeleteRow"; //把这个Event置为“DeleteRow”			
								JSUtil.SubmitForm(this, "parent.frames['main'].main_carState"); //进行刷新操作
								break;
						}
					}
				}
			}
			//退出车辆管理模块
			else if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				// Exit closes the parent window for every section.
				JSUtil.CloseParent(this);
			}
		}

		/// <summary>
		/// Handles the query sections 3, 4 and 5. The filter state is read from and written to
		/// Toolbar1's btnFilter caption, the same button that section 4's branch in
		/// Toolbar1_ButtonClick toggles.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnFilter1")
			{
				if(this.ViewState["nCarNO"]!=null)
				{
					try{}
					finally
					{
						switch(this.ViewState["nCarNO"].ToString())
						{
							case "4":	//对维修信息进行筛选
								ToolbarButton btn4 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn4.Text == "筛选") 
								{
									btn4.Text = "全部";
									btn4.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="车辆序号,维修日期,修理项目,修理费用,登记人";
									strCons[1]="协同办公_车辆维修登记.车辆序号,协同办公_车辆维修登记.维修日期,协同办公_车辆维修登记.修理项目,协同办公_车辆维修登记.修理费用,协同办公_事务登记.登记人";
									strCons[2]="协同办公_车辆维修登记  ,协同办公_事务登记";
									strCons[3]="协同办公_车辆维修登记.登记序号 = 协同办公_事务登记.登记序号 and   协同办公_事务登记.登记人='"+Convert.ToString(Session["uid"]).Replace("'","''")+"'  ";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_service" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn4.Text = "筛选";
									btn4.ImageUrl = "../../../images/filter.png";
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_service");//回发弹出界面值
								}
								break;
							// Subsidy rows hold only a vehicle number, so the vehicle table is
							// joined on 车辆序号 to filter by plate number.
							case "3":	//对车辆里程补贴
								ToolbarButton btn3 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn3.Text == "筛选") 
								{
									btn3.Text = "全部";
									btn3.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="号牌号码,年月";
									strCons[1]="协同办公_车辆登记表.号牌号码,协同办公_车辆里程补贴.年月,";
									strCons[2]="协同办公_车辆里程补贴,协同办公_车辆登记表";
									strCons[3]=" 协同办公_车辆登记表.车辆序号 = 协同办公_车辆里程补贴.车辆序号";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_Subsidy" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn3.Text = "筛选";
									btn3.ImageUrl = "../../../images/filter.png";
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_Subsidy");//回发弹出界面值
								}
								break;
							case "5":	//对用车登记进行筛选
								ToolbarButton btn1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
								if (btn1.Text == "筛选") 
								{
									btn1.Text = "全部";
									btn1.ImageUrl = "../../../images/all.png";
									string[] strCons = new string[4];
									strCons[0]="号牌号码,申请部门,申请人,主车人";
									strCons[1]="协同办公_车辆登记表.号牌号码,协同办公_事务申请.申请部门,协同办公_事务申请.申请人,协同办公_用车申请明细表.主车人";
									strCons[2]="协同办公_事务申请,协同办公_用车申请,协同办公_用车申请明细表,协同办公_车辆登记表";
									// Chains the application, vehicle use, use detail and
									// vehicle tables as the list does, so only registrations
									// with a vehicle can match.
									strCons[3]=" 协同办公_事务申请.申请序号 =协同办公_用车申请.申请序号 and 协同办公_用车申请.申请序号 = 协同办公_用车申请明细表.申请序号 and 协同办公_车辆登记表.车辆序号 = 协同办公_用车申请明细表.车辆序号";
									Session["strContext"]=strCons;
									JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].main_Register" );//弹出界面
								} 
								else //3.将所有记录显示
								{
									btn1.Text = "筛选";
									btn1.ImageUrl = "../../../images/filter.png";
									Session.Add("Event", "ShowAll");
									JSUtil.SubmitForm(this, "parent.frames[\"main\"].main_Register");//回发弹出界面值
								}
								break;
						}
					}
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnExit1")
			{
				if(this.ViewState["nCarNO"]!=null)
				{
					try{}
					finally
					{
						// Each query section closes the parent window. Any other code leaves the
						// click without effect.
						switch(this.ViewState["nCarNO"].ToString())



						{
							case "3"://关闭补贴查询
							JSUtil.CloseParent(this);
							break;
							case "4"://关闭维修 情况查询
							JSUtil.CloseParent(this);
							break;
							case "5"://关闭用车登记
							JSUtil.CloseParent(this);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only sections 1 and 2 ever show Toolbar3. Save and Quit both require a section code and
		/// both put Toolbar1 back. Save does this after submitting the add page, and Quit reloads
		/// the list page without submitting.
		/// </summary>
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnSave1" && this.ViewState["nCarNO"]!=null)
			{
				try{}
				finally
				{
					switch(this.ViewState["nCarNO"].ToString())
					{
						case "1"://保存添加的车辆管理信息，并关闭此界面
							// SaveAdd is set for both new and edited records, so the add page's
							// postback decides which one it is.
							Session["Event"] = "SaveAdd"; 
							JSUtil.SubmitForm(this,"parent.frames['main'].main_add"); //回刷父窗体
							// Visibility is switched in the same response that carries the submit
							// script, so the toolbar changes as the save is posted.
							this.Toolbar1.Visible=true;
							this.Toolbar3.Visible=false;
							break;
						case "2":	//保存添加的车辆油耗信息，保存增加
							Session["Event"] = "SaveAdd"; 
							JSUtil.SubmitForm(this,"parent.frames['main'].main_oil_add"); //回刷父窗体
							this.Toolbar1.Visible=true;
							this.Toolbar3.Visible=false;
							break;
					}
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnQuit" && this.ViewState["nCarNO"]!=null)
			{
				try{}
				finally
				{
					switch(this.ViewState["nCarNO"].ToString())
					{
						case "1":
							this.Toolbar1.Visible=true;
							this.Toolbar3.Visible=false;
							// Quit discards the add page by loading the list page in its place.
							// Nothing is submitted, so any unsaved input is lost.
							JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main.aspx\"");
							break;
						case "2":
							this.Toolbar1.Visible=true;
							this.Toolbar3.Visible=false;
							JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_oil.aspx\"");
							break;
					}
				}
			}
		}
	}
}
