/*
 * Lets the user choose a start and end value for one of five query fields, checks them against the
 * database or as dates, and hands them back to the query page. TextBox3's text names the field. A
 * postback carrying db=true and txtdb makes OnDBClick open that field's picker dialog and store in
 * ViewState which box the result belongs to (1 for start, 2 for end). The dialog's result later
 * arrives in a session key, which Page_Load copies into that box, range-checks and removes. A
 * postback carrying bl=true and txtbl makes OnBlur send the typed value to a Judge_ method, which
 * clears the box and alerts when the value is unknown or the start sorts after the end. The Yes
 * button stores field, start, end and option in Session["Para"] for querycomplete_top and closes
 * the parent window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// querycomplete_selectframe_frame 的摘要说明。
	/// </summary>
	public class querycomplete_selectframe_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// TextBox1 holds the start value and TextBox2 the end value. Every check below clears one
		/// of them when a value fails, so the user always retypes or re-picks just that bound.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		/// <summary>
		/// TextBox3 holds the field name. Its trimmed text must equal one of the five labels tested
		/// below (生产订单号, 销售订单号码, 物料编号, 预完工日, 生产部门) for OnDBClick, OnBlur or querycomplete_top to
		/// act on it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox3;
		/// <summary>
		/// The selected item's text is sent on as Para[3] when Yes is clicked, and
		/// querycomplete_top passes it to both frames as OorC.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		/// <summary>
		/// Its ButtonClick is wired in InitializeComponent to Toolbar1_ButtonClick, which handles
		/// the Exit and Yes buttons.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		//实例化一个数据库连接
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Each postback is dispatched by testing, in order, the db and bl query flags and then the
		/// session keys that picker dialogs fill. Only the first match runs, so a dialog result
		/// left in session is handled on a later postback that carries neither flag.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				//刚打开画面时标签的默认值设置为 生产订单号
				this.TextBox3.Visible = true;
				// This is the default field name. OnDBClick and OnBlur do nothing for any text
				// other than the five labels they test.
				this.TextBox3.Text = "生产订单号";
			}
			else
			{
				#region 双击条件弹出对话框后返回源输入窗体
				//如果双击之后返回的值是db=true就执行此处的代码
				if(this.Request.QueryString["db"] == "true")
				{
					//通过ExecuteBlock重设表单的URL，防止刷新时重复执行
					JSUtil.ExecuteBlock(this, "window.document.querycomplete_selectframe_frame.action=\"querycomplete_selectframe_frame.aspx?bl=false\";");
					// Both scripts assign the same form action. Run in order, the second leaves it
					// at db=false, so the next submit of this form carries neither db=true nor
					// bl=true.
					JSUtil.ExecuteBlock(this, "window.document.querycomplete_selectframe_frame.action=\"querycomplete_selectframe_frame.aspx?db=false\";");
					//根据用户所点击的TextBox值1或2判断要在起始值TextBox1中还是在结束值TextBox2中显示返回值
					this.OnDBClick(this.Request.QueryString["txtdb"]);
				}
					#endregion
					#region 失去光标执行检查栏位的方法
					//检查返回值如果为bl=true就执行检查栏位输入是否正确的代码
				else if(this.Request.QueryString["bl"]=="true")
				{
					//通过ExecuteBlock重设表单的URL，防止刷新时重复执行
					JSUtil.ExecuteBlock(this,"window.document.querycomplete_selectframe_frame.action=\"querycomplete_selectframe_frame.aspx?bl=false\";");
					//如果TextBox1失去光标，返回的txtbl=TextBox1
					//如果TextBox2失去光标，返回的txtbl=TextBox2
					//如果起始和结束值都不为空的话，判断是否起始值比结束值大，若起始大就提示消息
					this.OnBlur(this.Request.QueryString["txtbl"]);
				}
					#endregion
					#region 返回返回后的值
					//双击“生产订单号”找出生产资料后，返回数据到本页
					//将传回的生产订单号数据，返回本页生产订单号字段
				else if(this.Session["ProductionID"] != null)
				{
					//如果返回的状态是TextBox1，将数据填回TextBox1 中，反之填回TextBox2中
					if((int)this.ViewState["Production"] == 1 || (int)this.ViewState["Production"] == 2)
					{
						// ViewState["Production"] was stored by OnDBClick when the dialog was
						// opened. The cast needs that key to exist, so this branch relies on
						// OnDBClick having run for this field on an earlier request.
						if((int)this.ViewState["Production"] == 1)
						{
							// The dialog leaves a string array in session, and only element 0 is
							// copied into the box.
							this.TextBox1.Text = ((string[])Session["ProductionID"])[0];
						}
						if((int)this.ViewState["Production"] == 2)
						{
							this.TextBox2.Text = ((string[])Session["ProductionID"])[0];
						}
						this.Session.Remove("ProductionID");
						//判断如果起始和结束值都不为空的话，判断是否起始值比结束值大
						if(this.TextBox1.Text.Trim() != "" && this.TextBox2.Text.Trim() != "" && String.Compare(this.TextBox1.Text.Trim(), this.TextBox2.Text.Trim()) > 0)
						{
							//返回的状态是TextBox1 的话就执行此if里的代码，反之执行else if里的代码
							if((int)this.ViewState["Production"] == 1)
							{
								// This is reached when the start sorts after the end as
								// culture-sensitive text, e.g. start A0010 with end A0009. The box
								// that just received the dialog result is the one cleared, and the
								// other bound is kept.
								JSUtil.Alert(this, "起始 生产订单号码 应小于 结束 生产订单号码");
								TextBox1.Text = "";
								// ProductionID was already removed from session above, so the next
								// postback that has no query flag does not run this branch again.
								return;
							}
							else if((int)this.ViewState["Production"] == 2)
							{
								// Here the end box was just filled, so it is cleared and the start
								// value stays.
								JSUtil.Alert(this, "结束 生产订单号码 应大于 起始 生产订单号码");
								TextBox2.Text = "";
								return;
							}
						}
					}
					//清空Session值，防止在返回时重复判断
					this.Session.Remove("ProductionID");
				}
					//双击“物料编号”找出物料资料后，返回数据到本页
					//将传回的物料编号数据返回本页物料编号字段
				else if(this.Session["BomID"] != null)
				{
					//如果返回的状态是TextBox1，将数据填回TextBox1 中，反之填
					//回TextBox2中
					if((int)this.ViewState["Stuff"] == 1 || (int)this.ViewState["Stuff"] == 2)
					{
						// The material result is a single value read with ToString(), not a string
						// array like the production order, sale and department results.
						if((int)this.ViewState["Stuff"] == 1)
							this.TextBox1.Text = this.Session["BomID"].ToString();
						if((int)this.ViewState["Stuff"] == 2)
							this.TextBox2.Text = this.Session["BomID"].ToString();
						//如果起始和结束值都不为空的话，判断是否起始值比结束值大；TextBox1
						//在左则起始TextBox1值是否比结束TextBox2值大，TextBox2在左则结束
						//TextBox2值是否比起始TextBox1值大
						if(this.TextBox1.Text.Trim() != "" && this.TextBox2.Text.Trim() != "" && String.Compare(this.TextBox1.Text.ToString().Trim(),this.TextBox2.Text.ToString().Trim()) > 0)
						{
							// There is no early return in this branch, so Session["BomID"] is
							// removed below whether or not the range check fails.
							if((int)this.ViewState["Stuff"] == 1)
							{
								this.TextBox1.Text = "";
								JSUtil.Alert(this, "起始物料编号应小于结束物料编号！");
							}
							if((int)this.ViewState["Stuff"] == 2)
							{
								this.TextBox2.Text = "";
								JSUtil.Alert(this, "结束物料编号应大于起始物料编号！");
							}
						}
					}
					//清空Session值，防止在返回时重复判断
					this.Session.Remove("BomID");
				}
					//双击“销售订单号码”找出销售订单资料后，返回数据到本页
					//将传回的销售单号数据，返回本页销售单号字段
				else if(this.Session["ArrSale"] != null)
				{
					//如果返回的状态是TextBox1，将数据填回TextBox1 中，反之填回TextBox2中
					if((int)this.ViewState["Sale"] == 1)
					{
						// The sale and department branches copy to the start box for 1 and the end
						// box for 2. The range check that follows runs whatever the ViewState
						// value is.
						this.TextBox1.Text = ((string[])Session["ArrSale"])[0];
					}
					if((int)this.ViewState["Sale"] == 2)
					{
						this.TextBox2.Text = ((string[])Session["ArrSale"])[0];
					}
					//判断如果起始和结束值都不为空的话，判断是否起始值比结束值大；TextBox1
					//若在左则起始TextBox1值是否比结束TextBox2值大，TextBox2若在左则
					//结束TextBox2值是否比起始TextBox1值大
					if(this.TextBox1.Text.Trim() != "" && this.TextBox2.Text.Trim() != "" && String.Compare(this.TextBox1.Text.ToString().Trim(),this.TextBox2.Text.ToString().Trim()) > 0)
					{
						if((int)this.ViewState["Sale"] == 1)
						{
							this.TextBox1.Text = "";
							JSUtil.Alert(this, "起始销售订单单号应小于结束销售订单单号！");
						}
						if((int)this.ViewState["Sale"] == 2)
						{
							this.TextBox2.Text = "";
							JSUtil.Alert(this, "结束销售订单单号应大于起始销售订单单号！");
						}
					}
					//清空Session值，防止在返回时重复判断
					this.Session.Remove("ArrSale");
				}
					//双击“预完工日”选择日期后，返回数据到本页（共用页面：Order／SelectStockData_dialog.aspx）
					//将传回的预完工日数据返回本页预完工日字段
				else if(this.Session["mySelectedData"] != null)
				{
					//如果返回的状态是TextBox1，将数据填回TextBox1 中，反之填
					//回TextBox2中
					if((int)this.ViewState["Date"] == 1 || (int)this.ViewState["Date"] == 2)
					{
						if((int)this.ViewState["Date"] == 1)
						{
							// The date picked in the shared date dialog is kept in the box as
							// text. It is converted only for the comparison below.
							this.TextBox1.Text = this.Session["mySelectedData"].ToString();
						}
						if((int)this.ViewState["Date"] == 2)
						{
							this.TextBox2.Text = this.Session["mySelectedData"].ToString();
						}
						//判断如果起始和结束值都不为空的话，判断是否起始值比结束值大；TextBox1
						//在左则起始TextBox1值是否比结束TextBox2值大，TextBox2在左则结束
						//TextBox2值是否比起始TextBox1值大
						if(this.TextBox2.Text.Trim() != "" && this.TextBox1.Text.Trim() != "")
						{
							// Both boxes are converted to DateTime so that day and month values
							// compare by time rather than character by character as in the
							// text-based branches.
							DateTime tempvalue11 = Convert.ToDateTime(this.TextBox1.Text.Trim());
							DateTime tempvalue12 = Convert.ToDateTime(this.TextBox2.Text.Trim());
							int result=DateTime.Compare(tempvalue11,tempvalue12);
							if(result > 0)
							{
								if((int)this.ViewState["Date"] == 1)
								{
									this.TextBox1.Text = "";
									JSUtil.Alert(this, "起始预完工日应小于结束预完工日！");
								}
								if((int)this.ViewState["Date"] == 2)
								{
									this.TextBox2.Text = "";
									JSUtil.Alert(this, "结束预完工日应大于起始预完工日！");
								}
							}
						}
					}
					//清空Session值，防止在返回时重复判断
					this.Session.Remove("mySelectedData");
				}
					//双击“生产部门”找出部门编号数据后，返回数据到本页
					//将传回的部门编号数据返回本页部门编号字段
				else if(this.Session["ArrDepartment"] != null)
				{
					//如果返回的状态是TextBox1，将数据填回TextBox1 中，反之填回TextBox2中
					if((int)this.ViewState["Dept"] == 1)
					{
						// As with sale results, only element 0 of the returned array is copied.
						this.TextBox1.Text = ((string[])Session["ArrDepartment"])[0];
					}
					if((int)this.ViewState["Dept"] == 2)
					{
						this.TextBox2.Text = ((string[])Session["ArrDepartment"])[0];
					}
					this.Session.Remove("ArrDepartment");
					//判断如果起始和结束值都不为空的话，判断是否起始值比结束值大
					if(this.TextBox1.Text.Trim() != "" && this.TextBox2.Text.Trim() != "" && String.Compare(this.TextBox1.Text.Trim(), this.TextBox2.Text.Trim()) > 0)
					{
						if((int)this.ViewState["Dept"] == 1)
						{
							JSUtil.Alert(this, "起始 生产部门 应小于 结束 生产部门");
							TextBox1.Text = "";
							// As in the production order branch, ArrDepartment was already
							// removed from session above.
							return;
						}
						else if((int)this.ViewState["Dept"] == 2)
						{
							JSUtil.Alert(this, "结束 生产部门 应大于 起始 生产部门");
							TextBox2.Text = "";
							return;
						}
					}
					//清空Session值，防止在返回时重复判断
					this.Session.Remove("ArrDepartment");
				}
				#endregion
			}
		}

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		protected override void OnInit(EventArgs e)
		{		
			//
			// CODEGEN: 该调用是 ASP+ 窗体设计器所必需的。
			//
			InitializeComponent();
			// Handlers are attached here, during Init, so they are in place before the Load event
			// and the toolbar's postback event are raised.
			base.OnInit(e);
		}

		/// <summary>
		///  设计器支持所需的方法 - 不要使用代码编辑器修改
		/// </summary>
		private void InitializeComponent()
		{
			//Toolbar1为自定义的WEB工具条按钮，触发Toolbar1_ButtonClick事件
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		///双击条件弹出对话框后
		///返回源输入窗体
		/// </summary>
		/// <param name="DBClick"></param>
		private void OnDBClick(string DBClick)
		{
			//根据用户所点击的TextBox值1或2判断要在起始值TextBox1中还是在结束值TextBox2中显示返回值
			if(DBClick == "TextBox1" || DBClick == "TextBox2")
			{
				//当TextBox3 的值为生产订单号时就弹出生产订单号对话框
				if(this.TextBox3.Text.Trim() == "生产订单号")
				{
					//弹出对话框
					JSUtil.OpenDialog(this,"Select_OpenOrderID_Dialog.aspx",200,500,"querycomplete_selectframe_frame");
					//如果是在TextBox1 中双击的，传递一个状态值到弹出生产订单号对话框
					//以共返回数据时使用
					if(DBClick == "TextBox1")
					{	//保存状态值
						// ViewState is sent out with this response and comes back on the postback
						// after the dialog closes. That is how Page_Load knows the target box.
						// Keys pair with session results as Production with ProductionID, Sale
						// with ArrSale, Stuff with BomID, Date with mySelectedData and Dept with
						// ArrDepartment.
						ViewState.Add("Production",1);
					}
					//如果是在TextBox2 中双击的，传递一个状态值到弹出生产订单号对话框
					//以共返回数据时使用
					if(DBClick == "TextBox2")
					{	//保存状态值
						// StateBag.Add replaces an existing value, so a later double-click on the
						// other box overwrites the 1 with 2. Only the most recent target per field
						// is remembered.
						ViewState.Add("Production",2);
					}
					// Returning after each branch ends the method once the dialog script is
					// registered. The result is handled on a later request, not here.
					return;
				}
                    //当TextBox3 的值为销售号时就弹出销售号对话框
				else if(this.TextBox3.Text.Trim() == "销售订单号码")
				{
					//弹出对话框
					JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx",650,450,"querycomplete_selectframe_frame");
					//如果是在TextBox1 中双击的，传递一个状态值到弹出销售号对话框
					//以共返回数据时使用
					if(DBClick == "TextBox1")
					{	//保存状态值
						// A value of 1 sends the chosen sale order number to the start box when
						// ArrSale comes back.
						ViewState.Add("Sale",1);
					}
					//如果是在TextBox2 中双击的，传递一个状态值到弹出销售号对话
					//框以共返回数据时使用
					if(DBClick == "TextBox2")
					{	//保存状态值
						ViewState.Add("Sale",2);
					}
					return ;
				}
                    //当TextBox3 的值为物料编号时就弹出物料编号对话框
				else if(this.TextBox3.Text.Trim() == "物料编号")
				{
					//弹出对话框
					JSUtil.OpenDialog(this,"../Order/public_dialog.aspx",600,500, "querycomplete_selectframe_frame");
					//如果是在TextBox1 中双击的，传递一个状态值到弹出物料编号对话框
					//以共返回数据时使用
					if(DBClick == "TextBox1")
					{	//保存状态值
						// A value of 1 sends the chosen material number to the start box when
						// BomID comes back.
						ViewState.Add("Stuff",1);
					}
					//如果是在TextBox2 中双击的，传递一个状态值到弹出物料编号对话
					//框以共返回数据时使用
					if(DBClick == "TextBox2")
					{	//保存状态值
						ViewState.Add("Stuff",2);
					}
					return;
				}
                    //当TextBox3 的值为预完日时就弹出预完日对话框
				else if(this.TextBox3.Text.Trim() == "预完工日")
				{
					//弹出对话框，共用页面：Order／SelectStockData_dialog.aspx
					JSUtil.OpenDialog(this,"../Order/SelectStockData_dialog.aspx",300,220, "querycomplete_selectframe_frame");
					//如果是在TextBox1 中双击的，传递一个状态值到弹出预完日对话框
					//以共返回数据时使用
					if(DBClick == "TextBox1")
					{	//保存状态值
						// A value of 1 sends the picked date to the start box when mySelectedData
						// comes back.
						ViewState.Add("Date",1);
					}
					//如果是在TextBox2 中双击的，传递一个状态值到弹出预完日对话
					//框以共返回数据时使用
					if(DBClick == "TextBox2")
					{	//保存状态值
						ViewState.Add("Date",2);
					}
					return;
				}
                    //当TextBox3 的值为生产部门时就弹出生产部门对话框
				else if(this.TextBox3.Text.Trim() == "生产部门")
				{
					//弹出对话框
					JSUtil.OpenDialog(this,"../Order/choose_departmentID_dialog.aspx",450,350, "querycomplete_selectframe_frame");
					//如果是在TextBox1 中双击的，传递一个状态值到弹出生产部门对话框
					//以共返回数据时使用
					if(DBClick == "TextBox1")
					{	//保存状态值
						// A value of 1 sends the chosen department to the start box when
						// ArrDepartment comes back.
						ViewState.Add("Dept",1);
					}
					//如果是在TextBox2 中双击的，传递一个状态值到弹出生产部门对话
					//框以共返回数据时使用
					if(DBClick == "TextBox2")
					{	//保存状态值
						ViewState.Add("Dept",2);
					}
					return;
				}
			}
		}

		/// <summary>
		/// 检查栏位输入是否正确
		/// </summary>
		/// <param name="Blur"></param>
		private void OnBlur(string Blur)
		{
			//当失去光标的栏位中输入的值不是空时
			if((Blur == "TextBox1" && this.TextBox1.Text.Trim() != "")||(Blur == "TextBox2" && this.TextBox2.Text.Trim() != ""))
			{
				//当输入值的栏位值为 生产订单号 时调用 Judge_Productionid方法判断
				//生产订单号TextBox1中输入的值是否是已审核生产订单号
				if(this.TextBox3.Text.Trim() == "生产订单号")
				{
					//如果是在生产订单号TextBox1中判断
					if(Blur == "TextBox1")
					{
						// Judge_Productionid receives only the value and finds the box to clear by
						// comparing text. The other Judge_ methods pick the box from the txtbl
						// query value instead.
						Judge_Productionid(this.TextBox1.Text.Trim());
					}
						//如果是在生产订单号TextBox2 中判断		
					else
					{
						Judge_Productionid(this.TextBox2.Text.Trim());
					}
				}
					//当输入值的栏位值为 销售订单号码 时调用 Judge_Sale方法判断
					//销售订单单号TextBox1 或 TextBox2 中输入的值是否已存在
				else if(this.TextBox3.Text.Trim() == "销售订单号码")
				{
					//如果是在销售订单单号TextBox1中判断
					if(Blur == "TextBox1")
					{
						Judge_Sale(this.TextBox1.Text.Trim());
					}
						//如果是在销售订单单号TextBox2 中判断		
					else
					{
						Judge_Sale(this.TextBox2.Text.Trim());
					}
				}
				//当输入值的栏位值为 物料编号 时调用 Judge_Stuff方法判断
				//物料编号TextBox1 或 TextBox2 中输入的值是否已存在
				if(this.TextBox3.Text.Trim() == "物料编号")
				{
					//如果是在物料编号TextBox1中判断
					if(Blur =="TextBox1")
					{
						// This is a separate if rather than else-if, but TextBox3 can equal only
						// one label, so at most one check runs per blur.
						Judge_Stuff(this.TextBox1.Text.Trim());
					}
					//如果是在物料编号TextBox2 中判断
					else
					{
						Judge_Stuff(this.TextBox2.Text.Trim());
					}
				}
					//当输入值的栏位值为 预完日 时调用 Judge_month_day_year 方法
					//判断栏位中输入的值是否是日期格式
				else if(this.TextBox3.Text.Trim()=="预完工日")
				{
					//如果是在预完日TextBox1中判断
					if(Blur == "TextBox1")
					{
						// The outer condition already limits Blur to the two box names and
						// requires the box to be non-empty, so an empty box is never parsed as a
						// date.
						Judge_month_day_year(this.TextBox1.Text.Trim());
					}
						//如果是在预完日TextBox2中判断
					else if(Blur == "TextBox2")
					{
						Judge_month_day_year(this.TextBox2.Text.Trim());
					}
				}
					//当输入值的栏位值为 生产部门 时调用 Judge_Dept 方法判断
					//生产部门TextBox1 或 TextBox2 中输入的值是否存在
				else if(this.TextBox3.Text.Trim() == "生产部门")
				{
					//如果是在生产部门TextBox1中判断
					if(Blur == "TextBox1")
					{
						Judge_Dept(this.TextBox1.Text.Trim());
					}
						//如果是在生产部门TextBox2 中判断
					else
					{
						Judge_Dept(this.TextBox2.Text.Trim());
					}
				}
			}
		}

		#region 检查项目输入是否正确
		/// <summary>
		/// 运用SqlCommand对象判断输入的生产订单号数据是否正确,若不正确
		/// 则提示信息,若起始和结束值都不为空且起始比结束大则提示信息；
		/// </summary>
		/// <param name="productionid"></param>
		private void Judge_Productionid(string productionid)
		{
			//实例化一个SqlCommand对象
			SqlCommand sqlCommand = new SqlCommand();
			//取出已审核生产订单号中输入的数据 生产订单号 行号 DISTINCT
			//DISTINCT关键字的作用就是过滤重复记录
			//ORDER BY 对结果集进行排序，此命令是按照升序ASC排
			sqlCommand.CommandText = "SELECT DISTINCT 生产订单号,行号 " + 
				" FROM 生产控制_已审订单"+
				" where (类型='M' OR  类型='C') "+
				" and 状态<>'0' and "+
				" 生产订单号=@productionid"+
				" ORDER BY 生产订单号 ASC";
			// The value is bound as a parameter. A row is found only for an order of type M or C
			// whose status is not '0'.
			sqlCommand.Parameters.Add(new SqlParameter("@productionid", productionid));
			//选择sqlConnection1
			sqlCommand.Connection = this.sqlConnection1;

			// The page's connection is opened for this single lookup and closed right after the
			// reader, before the range comparison.
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
			//如果输入的值Read不为真则提示
			if(!sqlDataReader.Read())
			{
				// No row means the number is not among those orders. Each box whose trimmed text
				// equals the value is cleared, so both are cleared if they hold the same text.
				JSUtil.Alert(this,"您输入的生产订单号码不存在！");
				if(TextBox1.Text.Trim() == productionid)
				{
					TextBox1.Text = "";
				}
				if(TextBox2.Text.Trim() == productionid)
				{
					TextBox2.Text = "";
				}
			}
			//Close() 方法关闭 SqlDataReader 对象
			sqlDataReader.Close();
			this.sqlConnection1.Close();

			//如果起始和结束单据号都不为空则判断栏位中数据是否起始和结束都正确，即起始单据号是否小于结束单据号
			if(this.TextBox1.Text.Trim() != "" && this.TextBox2.Text.Trim() != "" && String.Compare(this.TextBox1.Text.Trim(), this.TextBox2.Text.Trim()) > 0)
			{
				//如果TextBox1 有数据就判断起始值是否小于结束值，若不是就提示
				if(TextBox1.Text.Trim() == productionid)
				{
					// The box to clear is found by value: TextBox1 is tested first, then TextBox2.
					// Equal start and end values give a comparison of 0 and pass.
					JSUtil.Alert(this, "起始 生产订单号码 应小于 结束 生产订单号码");
					TextBox1.Text = "";
					return;
				}
					//如果TextBox2 有数据就判断结束值是否小于起始值，若不是就提示
				else if(TextBox2.Text.Trim() == productionid)
				{
					JSUtil.Alert(this, "结束 生产订单号码 应大于 起始 生产订单号码");
					TextBox2.Text = "";
				}
			}
		}	
	
		/// <summary>
		/// 运用SqlCommand对象判断输入的物料编号是否存在
		/// 
		/// </summary>
		/// <param name="stuff"></param>
		private void Judge_Stuff(string stuff)
		{
			//声明一个SqlDataReader对象
			SqlDataReader sqlDataReader;
			//实例化一个SqlCommand对象
			SqlCommand sqlCommand = new SqlCommand();
			//选择sqlConnection1
			sqlCommand.Connection = this.sqlConnection1;
		
			//联接物料档案_基本档案和物料档案_控制档案两张表
			//取出物料档案_控制档案 中库存为'S',且购制在'M','P','W','C'
			//中,且使用状态<>4 ,且物料编号在物料档案_基本档案 中的数据
			sqlCommand.CommandText =  
				"select 物料档案_基本档案.物料编号 "+
				"from  物料档案_基本档案,物料档案_控制档案  "+
				"where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号)"+
				" and  库存='S' and  购制 in ('M','P','W','C') "+
				"and 物料档案_控制档案.使用状态<>4 and 物料档案_基本档案.物料编号=@stuff";
			// Only materials present in both material tables, with 库存 'S', 购制 M, P, W or C, and
			// 使用状态 other than 4, produce a row.
			sqlCommand.Parameters.Add(new SqlParameter("@stuff", stuff));
			//打开连接
			this.sqlConnection1.Open();
			//将取出的数据放在sqlDataReader对象中
			sqlDataReader = sqlCommand.ExecuteReader();
			
			//如果不存在输入的物料编号,则提示并清空
			if(!sqlDataReader.Read())
			{
				// The box to clear comes from txtbl in this request's query string, the same value
				// OnBlur was given.
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					this.TextBox1.Text = "";
				}
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = "";
				}
				//Close() 方法关闭 SqlDataReader 对象
				sqlDataReader.Close();
				// The reader and connection are closed on this path as well, because the method
				// returns before the range check for an unknown value.
				this.sqlConnection1.Close();
				return;
			}
			//Close() 方法关闭 SqlDataReader 对象
			sqlDataReader.Close();
			this.sqlConnection1.Close();

			//如果TextBox1和TextBox2栏位都不为空则比较起始和结束物料编号是否正确
			if((this.TextBox1.Text.Trim()!="") && (this.TextBox2.Text.Trim()!="")&& String.Compare(this.TextBox1.Text.ToString().Trim(),this.TextBox2.Text.ToString().Trim())>0)
			{
				//在起始物料编号TextBox1中判断起始物料编号是否不大于结束物料编号
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					// Clearing the edited box keeps the other bound, e.g. a start of M200 typed
					// against an end of M100 empties the start box.
					this.TextBox1.Text = "";
					JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
				}
				
				//在结束物料编号TextBox2中判断结束物料编号是否不小于起始物料编号
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = "";
					JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
				}
			}
		}

		/// <summary>
		/// 运用SqlCommand对象判断输入的销售订单单号是否存在
		/// </summary>
		/// <param name="sale"></param>
		private void Judge_Sale(string sale)
		{
			//声明一个SqlDataReader对象
			SqlDataReader sqlDataReader;
			//实例化一个SqlCommand对象
			SqlCommand sqlCommand = new SqlCommand();
			//选择sqlConnection1
			sqlCommand.Connection = this.sqlConnection1;

			//取出销售订单_订单子表中状态不为'NA'和'CL'且销售订单号等于输入值的数据
			sqlCommand.CommandText =
				"SELECT DISTINCT 销售订单号,行号,物料编号,销售单位,数量,客户编号,状态 "+
				" FROM 销售订单_订单子表 WHERE ( 状态 <> 'NA' ) AND "+
				" ( 状态 <> 'CL' ) AND 销售订单号=@sale";
			// A sale order whose lines all have status NA or CL yields no row and is reported as
			// not existing.
			sqlCommand.Parameters.Add(new SqlParameter("@sale", sale));
			//打开连接
			this.sqlConnection1.Open();
			//将取出的数据放在sqlDataReader对象中
			sqlDataReader = sqlCommand.ExecuteReader();

			//如果不存在输入的销售订单单号,则提示并清空
			if(!sqlDataReader.Read())
			{
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					this.TextBox1.Text = "";
				}
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = "";
				}
				//Close() 方法关闭 SqlDataReader 对象
				sqlDataReader.Close();
				this.sqlConnection1.Close();
				return;
			}
			//Close() 方法关闭 SqlDataReader 对象
			sqlDataReader.Close();
			// This is reached only when a row was found, so the range check runs for known order
			// numbers.
			this.sqlConnection1.Close();

			//如果TextBox1和TextBox2栏位都不为空则比较起始和结束销售订单单号是否正确
			if((this.TextBox1.Text.Trim()!="") && (this.TextBox2.Text.Trim()!="")&& String.Compare(this.TextBox1.Text.ToString().Trim(),this.TextBox2.Text.ToString().Trim())>0)
			{
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					this.TextBox1.Text = "";
					JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
				}
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = "";
					JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
				}
			}
		}

		/// <summary>
		/// 运用DateTime对象判断输入的预完日格式是否正确
		/// 若不正确则提示,若起始和结束值都不为空且
		/// 起始比结束大则提示信息；
		/// </summary>
		/// <param name="date"></param>
		private void Judge_month_day_year(string date)
		{
			//实例化一个DateTime类
			DateTime dTime = new DateTime();
			// DateTime.Parse follows the server's current culture, so which texts count as dates
			// depends on it. Any exception it throws lands in the catch.
			try
			{
				//将输入值转化为DateTime格式
				dTime = DateTime.Parse(date);
			}
			//如果转化失败则提示
			catch
			{
				// On a bad date the edited box is cleared and the method returns before the range
				// comparison.
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					this.TextBox1.Text = "";
				}
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = "";
				}
				
				return;
			}
			//如果栏位中的起始和结束预完日都不为空则判断数据是否起始和结束都正
			//确，即起始日期是否小于结束日期
			if(this.TextBox1.Text.Trim()!="" && this.TextBox2.Text.Trim()!="")
			{
				//将起始和结束日期转化为DateTime类型
				DateTime tempDate1 = Convert.ToDateTime(this.TextBox1.Text.Trim());
				// Both boxes are converted, not just the parsed value, because the comparison
				// needs the other bound too.
				DateTime tempDate2 = Convert.ToDateTime(this.TextBox2.Text.Trim());
				int comparevalue = DateTime.Compare(tempDate1,tempDate2);
				//如果起始预完日比结束预完日晚则提示
				if(comparevalue > 0)
				{
					// The box named by txtbl is cleared and the other one is kept.
					if(this.Request.QueryString["txtbl"] =="TextBox1" )
					{
						this.TextBox1.Text = "";
						JSUtil.Alert(this,"起始预完日应小于结束预完工日！");
					}
					if(this.Request.QueryString["txtbl"]=="TextBox2")
					{
						this.TextBox2.Text = "";
						JSUtil.Alert(this,"结束预完工日应大于起始预完工日！");
					}
				}
			}
		}

		/// <summary>
		/// 运用SqlCommand对象判断输入的生产部门数据是否正确,若不正确
		/// 则提示信息,若起始和结束值都不为空且起始比结束大则提示信息；
		/// </summary>
		/// <param name="strvendor"></param>
		private void Judge_Dept(string strvendor)
		{
			//实例化一个SqlCommand对象
			SqlCommand sqlCommand=new SqlCommand();
			//选择的sql语句
			//选择部门编号和部门名称信息中 部门编号在基础信息_部门编号表中且等于
			//生产部门输入的信息
            sqlCommand.CommandText = "SELECT 部门编号,部门名称 " +
				" FROM 基础信息_部门编号"+
				" WHERE 部门编号=@strvendor";
			// The code is trimmed before the lookup and must match 部门编号 exactly.
			sqlCommand.Parameters.Add(new SqlParameter("@strvendor", strvendor.Trim()));
			//选择sqlConnection1
			sqlCommand.Connection = this.sqlConnection1;

			//打开连接
			this.sqlConnection1.Open();
			//将找出数据放在SqlDataReader对象中
			SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
			//如果部门编号中有部门编号信息则进行判断
			if(sqlDataReader.Read())
			{
				//如果点击时则将数据显示在起始处
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					// On a match the box is overwritten with the stored code, trimmed, so it shows
					// the value as the table holds it.
					this.TextBox1.Text = sqlDataReader[0].ToString().Trim();
				}
				//如果点击时则将数据显示在结束处
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = sqlDataReader[0].ToString().Trim();
				}
			}
			else
			{
				if(this.Request.QueryString["txtbl"] =="TextBox1" )
				{
					this.TextBox1.Text = "";
				}
				if(this.Request.QueryString["txtbl"]=="TextBox2")
				{
					this.TextBox2.Text = "";
				}
				// The alert is registered after clearing. The range check below then sees an empty
				// box and is skipped.
				JSUtil.Alert(this,"您输入的部门编号不存在！请双击选择。");
			}
			//Close() 方法关闭 SqlDataReader 对象
			sqlDataReader.Close();
			this.sqlConnection1.Close();
		
			//当起始部门编号和结束部门编号都不为空时进行此次判断
			if(this.TextBox1.Text.Trim() != "" && this.TextBox2.Text.Trim() != "")
			{
				//都不为空则比较起始部门编号值是否不小于结束部门编号值
				string strRecOrganizeID = this.TextBox1.Text.Trim();
				string strDeliOrganizeID = this.TextBox2.Text.Trim();
				// Codes compare as text, e.g. start D3 against end D20 gives a positive result,
				// because '3' sorts after '2'.
				if(String.Compare(strRecOrganizeID, strDeliOrganizeID) > 0)
				{
					if(this.Request.QueryString["txtbl"] =="TextBox1" )
					{
						JSUtil.Alert(this, "起始 生产部门 应小于 结束 生产部门");
						TextBox1.Text = "";
						return;
					}
					else if(this.Request.QueryString["txtbl"] =="TextBox2")
					{
						JSUtil.Alert(this, "结束 生产部门 应大于 起始 生产部门");
						TextBox2.Text = "";
						return;
					}
				}
			}
		}
		#endregion
		
		/// <summary>
		///  Web 工具条按钮事件触发的方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//求证关闭和确认按钮
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				//清空Session值
				this.Session.Remove("Event");
				//关闭对话框
				JSUtil.CloseParent(this);
				// Exit removes Session["Event"] and closes the parent without setting
				// window.returnValue.
				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnYes")
			{
				//如果结束值TextBox2中值为空,则提示，输入值或选择值并有光标聚焦
				//到结束栏位中
				if(this.TextBox2.Text.Trim() == "")
				{
					// Only the end value is required. An empty start is passed on as an empty
					// Para[1].
					JSUtil.Alert(this,"此栏位不可为空！");
					JSUtil.ExecuteStartup(this,"window.document.all.TextBox2.focus();");
					return;
				} 
				else
				{	//开辟一个长度为4的数组
					// querycomplete_top reads this layout: [0] field label, [1] start, [2] end,
					// [3] option text.
					string[] Para = new string[4];
					Para[0] = this.TextBox3.Text.Trim();
					Para[1] = this.TextBox1.Text.Trim();
					Para[2] = this.TextBox2.Text.Trim();
					Para[3] = RadioButtonList1.SelectedItem.Text.Trim();
					// Session.Add replaces an existing Para entry. querycomplete_top removes it
					// after it has pointed its frames.
					this.Session.Add("Para",Para);
					// SubmitForm is the value querycomplete_top's Query script compares the dialog
					// result with before it submits itself.
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseParent(this);
				}
			}
		}
	}
}
