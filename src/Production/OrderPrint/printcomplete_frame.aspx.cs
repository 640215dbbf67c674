/*
 * Serves a print-selection frame where TextBox3 holds the mode text, TextBox1 a lower bound and
 * TextBox2 an upper bound, and prints a Crystal report filtered to that range. Page_Load sorts
 * each postback by query string: db=true runs OnDBClick, which opens a picker dialog and records
 * in ViewState which box it serves. bl=true runs OnBlur, which calls the Judge_ method for the
 * mode to check the typed value against the database and the range order. Any other postback
 * copies a picker result from Session into the recorded box. Toolbar1_ButtonClick builds the
 * selection formula, stores the report in Session and redirects to the print page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.Web;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.Production.OrderPrint
{
	public class printcomplete_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label5;
        /// <summary>
        /// TextBox1 is the range start, TextBox2 the range end, and TextBox3 the mode text that
        /// every handler switches on by exact string match.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		/// <summary>
		/// Chooses between the two report filters in Toolbar1_ButtonClick; its selected item text
		/// is compared exactly against "未关闭" and "已关闭".
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Built from the app setting BrametraSqlConnectionString for each page instance and shared
		/// by every Judge_ method, each of which opens it, runs one reader, then closes the reader
		/// before the connection.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Runs on every request; the branch taken decides whether this is the first load, a
		/// double-click, a blur, or the return from a picker dialog.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load the mode defaults to "生产订单号", so double-click, blur and print all use
			// the production order rules until the mode text changes.
			if(!IsPostBack) //第一次运行
			{
				TextBox3.Visible = true;
				TextBox3.Text="生产订单号";
			}
			else
			{
				// The client marks the event in the query string, db or bl, with txtdb or txtbl
				// naming the box; without either flag the postback is treated as the close of a
				// modal picker.
				if(Request.QueryString["db"]=="true")//双击事件
				{
					//回发改写url
					JSUtil.ExecuteBlock(this,"window.document.printcomplete_frame.action=\"printcomplete_frame.aspx?bl=false\";");
					JSUtil.ExecuteBlock(this,"window.document.printcomplete_frame.action=\"printcomplete_frame.aspx?db=false\";");
					// Only opens the picker and records the target box; the chosen value arrives
					// on a later plain postback through Session.
					OnDBClick(Request.QueryString["txtdb"]);
				}
				else if(Request.QueryString["bl"]=="true")//失焦事件
				{
					//回发改写url
					JSUtil.ExecuteBlock(this,"window.document.printcomplete_frame.action=\"printcomplete_frame.aspx?bl=false\";");
					// txtbl names the box that lost focus; most Judge_ methods read the same query
					// value again to decide which box to clear.
					OnBlur(Request.QueryString["txtbl"]);
				}
					//这里是弹出返回后执行的代码
				else
				{
					//在这里编写由模式对话方式返回父窗口的代码(模式对话框关闭时执行)。

					if(Session["ProductionID"]!=null) //生产订单号
					{
						// The else-if chain handles at most one picker key per postback, in this
						// order, and each key is removed once handled so it is not applied again.
						// The ViewState flag holds 1 for TextBox1 or 2 for TextBox2, as set by
						// OnDBClick.
						if((int) ViewState["Production"]==1 || (int) ViewState["Production"]==2)
						{
							if((int) ViewState["Production"]==1)
							{
								// The picker stores a string array; only element 0 is copied into
								// the box.
								TextBox1.Text=((string[])Session["ProductionID"])[0];
							}
							if((int) ViewState["Production"]==2)
							{
								TextBox2.Text=((string[])Session["ProductionID"])[0];
							}
							// The range check runs only once both bounds are filled.
							// string.Compare compares text character by character, not as numbers:
							// start "10", end "9" gives less than zero and passes, while start
							// "B1", end "A9" gives more than zero and the box just filled is
							// cleared.
							if(TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
							{
								if(string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim())>0)
								{
									if((int) ViewState["Production"]==1)
									{
										JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
										TextBox1.Text = "";
										// The picker value is removed before this early return,
										// so it is not handled again on the next plain postback.
										// The department branch behaves the same way.
										Session.Remove("ProductionID");
										return;
									}
									else if((int) ViewState["Production"]==2)
									{
										JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
										TextBox2.Text = "";
										Session.Remove("ProductionID");
										return;
									}
								}
							}
						}
						// Reached when there is no range conflict, or when the flag is neither 1
						// nor 2; the key is removed on both paths.
						Session.Remove("ProductionID");
					}

					else if(Session["BomID"]!=null) //物料编号
					{
						// Same flow as the production branch, but the material picker stores a
						// single value read with ToString, and a conflict does not return early,
						// so removal happens after the checks.
						if((int) ViewState["Stuff"]==1 || (int) ViewState["Stuff"]==2)
						{
							if((int) ViewState["Stuff"]==1)
							{
								TextBox1.Text=Session["BomID"].ToString();
							}
							if((int) ViewState["Stuff"]==2)
							{
								TextBox2.Text=Session["BomID"].ToString();
							}
							if((TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!=""))
							{
								if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
								{
									if((int) ViewState["Stuff"]==1)
									{
										TextBox1.Text="";
										JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
									}
									if((int) ViewState["Stuff"]==2)
									{
										TextBox2.Text="";
										JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
									}
								}
							}
						}
						Session.Remove("BomID");
					}

					else if(Session["ArrSale"]!=null)//销售订单号码
					{
						// The Sale flag has no outer check for 1 or 2; any other value leaves both
						// boxes as they were and only the range check runs.
						if((int) ViewState["Sale"]==1)
						{
							TextBox1.Text=((string[])Session["ArrSale"])[0];
						}						
						if((int) ViewState["Sale"]==2)
						{
							TextBox2.Text=((string[])Session["ArrSale"])[0];
						}
						if((TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!=""))
						{
							if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
							{
								if((int) ViewState["Sale"]==1)
								{
									TextBox1.Text="";
									JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
								}
								if((int) ViewState["Sale"]==2)
								{
									TextBox2.Text="";
									JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
								}
							}
						}
						Session.Remove("ArrSale");
					}

					else if(Session["mySelectedData"]!=null)//预完工日
					{
						if((int) ViewState["Date"]==1 || (int) ViewState["Date"]==2)
						{
							if((int) ViewState["Date"]==1)
							{
								TextBox1.Text=Session["mySelectedData"].ToString();
							}
							if((int) ViewState["Date"]==2)
							{
								TextBox2.Text=Session["mySelectedData"].ToString();
							}
							if(TextBox2.Text.Trim()!="" && TextBox1.Text.Trim()!="")
							{
								// Dates are compared as DateTime values parsed with
								// Convert.ToDateTime under the current culture, not as text, so a
								// start later than the end clears the box just filled.
								DateTime begin=Convert.ToDateTime(TextBox1.Text.Trim());
								DateTime end=Convert.ToDateTime(TextBox2.Text.Trim());
								if(DateTime.Compare(begin,end)>0)
								{
									if((int) ViewState["Date"]==1)
									{
										TextBox1.Text="";
										JSUtil.Alert(this,"起始预完工日应小于结束预完工日！");
									}
									if((int) ViewState["Date"]==2)
									{
										TextBox2.Text="";
										JSUtil.Alert(this,"结束预完工日应大于起始预完工日！");
									}
								}
							}
						}
						Session.Remove("mySelectedData");
					}
									
					else if(Session["ArrDepartment"]!=null)//生产部门
					{
						// Element 0 of the department array goes into the box chosen by the Dept
						// flag.
						if((int) ViewState["Dept"]==1)
						{
							TextBox1.Text=((string[])Session["ArrDepartment"])[0];
						}		
						if((int) ViewState["Dept"]==2)
						{
							TextBox2.Text=((string[])Session["ArrDepartment"])[0];
						}
						
						if(TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
						{
							if(string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim())>0)
							{
								if((int) ViewState["Dept"]==1)
								{
									JSUtil.Alert(this,"起始 生产部门 应小于 结束 生产部门");
									TextBox1.Text = "";
									Session.Remove("ArrDepartment");
									return;
								}
								else if((int) ViewState["Dept"]==2)
								{
									JSUtil.Alert(this,"结束 生产部门 应大于 起始 生产部门");
									TextBox2.Text = "";
									Session.Remove("ArrDepartment");
									return;
								}
							}
						}
						Session.Remove("ArrDepartment");
					}
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and toolbar handlers are
		/// attached before those events can fire.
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		/// <summary>
		/// Maps the mode text in TextBox3 to a picker page and window size, and stores under that
		/// mode's ViewState key whether TextBox1 (1) or TextBox2 (2) asked for it. Any other box
		/// name or mode text does nothing. ViewState.Add on an existing key replaces its value, so
		/// the last double-click decides the target.
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			if(DBClick=="TextBox1" || DBClick=="TextBox2")
			{
				if(TextBox3.Text.Trim()=="生产订单号")
				{
					JSUtil.OpenDialog(this,"Select_OpenOrderID_Dialog.aspx", 200, 500,"printcomplete_frame");
					if(DBClick=="TextBox1")
					{
						ViewState.Add("Production",1);
					}
					if(DBClick=="TextBox2")
					{
						ViewState.Add("Production",2);
					}
				}
				if(TextBox3.Text.Trim()=="销售订单号码")
				{
					JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx", 650, 450,"printcomplete_frame");
					if(DBClick=="TextBox1")
					{
						ViewState.Add("Sale",1);
					}
					if(DBClick=="TextBox2")
					{
						ViewState.Add("Sale",2);
					}
				}
				if(TextBox3.Text.Trim()=="物料编号")
				{
					JSUtil.OpenDialog(this,"../Order/public_dialog.aspx", 600, 500,"printcomplete_frame");
					if(DBClick=="TextBox1")
					{
						ViewState.Add("Stuff",1);
					}
					if(DBClick=="TextBox2")
					{
						ViewState.Add("Stuff",2);
					}
				}
				if(TextBox3.Text.Trim()=="预完工日")
				{
					JSUtil.OpenDialog(this,"../Order/SelectStockData_dialog.aspx",300, 220,"printcomplete_frame");
					if(DBClick=="TextBox1")
					{
						ViewState.Add("Date",1);
					}
					if(DBClick=="TextBox2")
					{
						ViewState.Add("Date",2);
					}
				}
				if(TextBox3.Text.Trim()=="生产部门")
				{
					JSUtil.OpenDialog(this,"../Order/choose_departmentID_dialog.aspx", 450, 350,"printcomplete_frame");
					if(DBClick=="TextBox1")
					{
						ViewState.Add("Dept",1);
					}
					if(DBClick=="TextBox2")
					{
						ViewState.Add("Dept",2);
					}
				}
			}
		}
	
	
		/// <summary>
		/// Validates only the box that lost focus, and only when it holds text, so emptying a box
		/// never raises an alert. The mode text picks the Judge_ method; an unknown mode does
		/// nothing.
		/// </summary>
		private void OnBlur(string Blur)
		{
			if((Blur=="TextBox1" && TextBox1.Text.Trim()!="") || (Blur=="TextBox2" && TextBox2.Text.Trim()!=""))
			{
				if(TextBox3.Text.Trim()=="生产订单号")
				{
					if(Blur=="TextBox1")
					{
						Judge_Productionid(TextBox1.Text.Trim());
					}
					else
					{
						Judge_Productionid(TextBox2.Text.Trim());
					}
				}
				if(TextBox3.Text.Trim()=="销售订单号码")
				{
					if(Blur=="TextBox1")
					{
						Judge_Sale(TextBox1.Text.Trim());
					}
					else
					{
						Judge_Sale(TextBox2.Text.Trim());
					}				
				}
				if(TextBox3.Text.Trim()=="物料编号")
				{
					if(Blur=="TextBox1")
					{
						Judge_Stuff(TextBox1.Text.Trim());
					}
					else
					{
						Judge_Stuff(TextBox2.Text.Trim());
					}
				}
				if(TextBox3.Text.Trim()=="预完工日")
				{
					if(Blur=="TextBox1")
					{
						Judge_month_day_year(TextBox1.Text.Trim());
					}
					else if(Blur=="TextBox2")
					{
						Judge_month_day_year(TextBox2.Text.Trim());
					}
				}
				if(TextBox3.Text.Trim()=="生产部门")
				{
					if(Blur=="TextBox1")
					{
						Judge_Dept(TextBox1.Text.Trim());
					}	
					else
					{
						Judge_Dept(TextBox2.Text.Trim());
					}
				}
			}
		}
		
		/// <summary>
		/// 判断生产订单号，生产订单表
		/// </summary>
		/// <param name="productionid"></param>
		private void Judge_Productionid(string productionid)
		{
			// Checks that the order number exists among rows of type M or C whose status is not
			// '0'; the value is passed as a SQL parameter, not spliced into the text. Only whether
			// a first row exists matters.
			SqlCommand Command=new SqlCommand();
			Command.CommandText="SELECT DISTINCT 生产订单号,行号  FROM 生产控制_已审订单 where (类型='M' OR  类型='C') and 状态<>'0' and  生产订单号=@productionid  ORDER BY 生产订单号 ASC";
			Command.Parameters.Add(new SqlParameter("@productionid",productionid));
			Command.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myReader=Command.ExecuteReader();
			if(!myReader.Read())
			{
				JSUtil.Alert(this,"您输入的生产订单号码不存在！");
				// The box is found by matching its text to the value rather than by txtbl, so if
				// both boxes hold the same missing number, both are cleared.
				if(TextBox1.Text.Trim()==productionid)
				{
					TextBox1.Text="";
				}
				if(TextBox2.Text.Trim()==productionid)
				{
					TextBox2.Text="";
				}
			}
			myReader.Close();
			sqlConnection1.Close();
			// Runs even after a clear above; a cleared box is empty, so the range check is then
			// skipped.
			if(TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
			{
				if(string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim())>0)
				{
					// The box whose text equals the value is treated as the one just edited; when
					// TextBox1 matches, TextBox2 is left alone.
					if(TextBox1.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
						TextBox1.Text = "";
					}
					else if(TextBox2.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
						TextBox2.Text = "";
					}
				}
			}
		}
		
		/// <summary>
		/// 判断物料编号
		/// </summary>
		/// <param name="stuff"></param>
		private void Judge_Stuff(string stuff)
		{
			// Same pattern as Judge_Productionid, but the target box comes from txtbl, and a
			// missing material number returns early after closing the reader and connection,
			// skipping the range check. The query requires a joined control record and filters on
			// 库存, 购制 and 使用状态.
			SqlCommand Command=new SqlCommand();
			Command.Connection=sqlConnection1;
			sqlConnection1.Open();
			Command.CommandText="select 物料档案_基本档案.物料编号 from  物料档案_基本档案,物料档案_控制档案  where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4 and 物料档案_基本档案.物料编号=@stuff";
			Command.Parameters.Add(new SqlParameter("@stuff",stuff));
			SqlDataReader myReader=Command.ExecuteReader();
			if(!myReader.Read())//无记录
			{
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
				if(Request.QueryString["txtbl"]=="TextBox1")
				{
					TextBox1.Text="";
				}
				if(Request.QueryString["txtbl"]=="TextBox2")
				{
					TextBox2.Text="";
				}
				myReader.Close();
				sqlConnection1.Close();						
				return;
			}
			myReader.Close();
			sqlConnection1.Close();
			if((TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!=""))
			{
				if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
				{
					if(Request.QueryString["txtbl"]=="TextBox1")
					{
						TextBox1.Text="";
						JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
					}
					if(Request.QueryString["txtbl"]=="TextBox2")
					{
						TextBox2.Text="";
						JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
					}
				}
			}
		}
		
		/// <summary>
		/// 判断销售订单号码
		/// </summary>
		/// <param name="sale"></param>
		private void Judge_Sale(string sale)
		{
			// Accepts a sales order number only if a 计划管理_供需主表 row of type '0' or '2' with 修改计划量
			// above '0' joins to a 销售订单_订单子表 line by order and line number.
			SqlCommand Command=new SqlCommand();
			Command.Connection=sqlConnection1;
			sqlConnection1.Open();
			Command.CommandText="SELECT 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号 FROM 计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号 and  计划管理_供需主表.预测单号=@sale";
			Command.Parameters.Add(new SqlParameter("@sale",sale));

			SqlDataReader myReader=Command.ExecuteReader();
			if(!myReader.Read())//无记录
			{
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");
				if(Request.QueryString["txtbl"]=="TextBox1")
				{
					TextBox1.Text="";
				}
				if(Request.QueryString["txtbl"]=="TextBox2")
				{
					TextBox2.Text="";
				}
				// The reader and connection are closed on this early path too, so the shared
				// connection can be opened again by the next call.
				myReader.Close();
				sqlConnection1.Close();						
				return;
			}
			myReader.Close();
			sqlConnection1.Close();
			if((TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!=""))
			{
				if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
				{
					if(Request.QueryString["txtbl"]=="TextBox1")
					{
						TextBox1.Text="";
						JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
					}
					if(Request.QueryString["txtbl"]=="TextBox2")
					{
						TextBox2.Text="";
						JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
					}
				}
			}
		}
		
		/// <summary>
		/// 判断预完工日
		/// </summary>
		/// <param name="date"></param>
		private void Judge_month_day_year(string date)
		{
			// Parsing here only tests the format; on failure, the box named by txtbl is cleared
			// and the range check is skipped.
			try
			{
				DateTime dt=DateTime.Parse(date);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				if(Request.QueryString["txtbl"]=="TextBox1")
				{
					TextBox1.Text="";
				}
				if(Request.QueryString["txtbl"]=="TextBox2")
				{
					TextBox2.Text="";
				}
				return;
			}
			// Both boxes are compared as dates, not text, so day 5 comes before day 20 of the same
			// month even though "5" sorts after "20" as text.
			if(TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
			{
				DateTime begin=Convert.ToDateTime(TextBox1.Text.Trim());				
				DateTime end=Convert.ToDateTime(TextBox2.Text.Trim());
				if(DateTime.Compare(begin,end)>0)
				{
					if(Request.QueryString["txtbl"]=="TextBox1")
					{
						TextBox1.Text="";
						JSUtil.Alert(this,"起始预完日应小于结束预完工日！");
					}
					if(Request.QueryString["txtbl"]=="TextBox2")
					{
						TextBox2.Text="";
						JSUtil.Alert(this,"结束预完工日应大于起始预完工日！");
					}
				}
			}
		}
		
		/// <summary>
		/// 判断部门编号
		/// </summary>
		/// <param name="strvendor"></param>
		private void Judge_Dept(string strvendor)
		{
			// Looks up the department code; on a hit, column 0 of the first row, trimmed, is
			// written back into the box named by txtbl, replacing what was typed.
			SqlCommand Command=new SqlCommand();
			Command.CommandText="SELECT 部门编号,部门名称  FROM 基础信息_部门编号 WHERE 部门编号=@strvendor";
			Command.Parameters.Add(new SqlParameter("@strvendor",strvendor.Trim()));
			Command.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myReader=Command.ExecuteReader();
			if(myReader.Read())
			{
				if(Request.QueryString["txtbl"]=="TextBox1")
				{
					TextBox1.Text=myReader[0].ToString().Trim();
				}
				if(Request.QueryString["txtbl"]=="TextBox2")
				{
					TextBox2.Text=myReader[0].ToString().Trim();
				}
			}
			else
			{
				if(Request.QueryString["txtbl"]=="TextBox1")
				{
					TextBox1.Text="";
				}
				if(Request.QueryString["txtbl"]=="TextBox2")
				{
					TextBox2.Text="";
				}
				// Unlike Judge_Stuff and Judge_Sale, the range check below still runs after a
				// miss; the cleared box is empty, so the check is skipped.
				JSUtil.Alert(this,"您输入的部门编号不存在！请双击选择。");
			}
			myReader.Close();
			sqlConnection1.Close();
			if(TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
			{
				string begin=TextBox1.Text.Trim();
				string end=TextBox2.Text.Trim();
				
				if(string.Compare(begin,end)>0)
				{
					if(Request.QueryString["txtbl"]=="TextBox1")
					{
						JSUtil.Alert(this,"起始 生产部门 应小于 结束 生产部门");
						TextBox1.Text = "";
					}
					else if(Request.QueryString["txtbl"]=="TextBox2")
					{
						JSUtil.Alert(this,"结束 生产部门 应大于 起始 生产部门");
						TextBox2.Text = "";
					}
				}
			}			
		}
		
		/// <summary>
		/// Doubles each single quote so the value stays inside a quoted Crystal formula string: A'B
		/// becomes A''B.
		/// </summary>
		private static string FormulaText(string value)
		{
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Removes every # so the value cannot end the #...# date literal early: a#b becomes ab.
		/// Other characters pass through unchanged.
		/// </summary>
		private static string FormulaDate(string value)
		{
			return value.Replace("#", "");
		}

		/// <summary>
		/// The button is identified by the text of sender.ToString(), so these strings must match
		/// each toolbar button's ToString output exactly; any other button does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit") //退出
			{
				// The Session "Event" entry is cleared before the parent window is closed.
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnPrint") //打印
			{

				// TextBox2 is the required upper bound; TextBox1 is optional, and when it is empty
				// the formula has only the upper bound.
				if(TextBox2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
					JSUtil.ExecuteStartup(this,"window.document.all.TextBox2.focus();");
					return;
				}

				// Each mode loads its own report file, printcomplete1.rpt to printcomplete5.rpt,
				// and filters on its own field of 生产控制_已审订单.
				CrystalDecisions.CrystalReports.Engine.ReportDocument myName=new
					CrystalDecisions.CrystalReports.Engine.ReportDocument();
				if(TextBox3.Text.Trim()=="生产订单号")
				{
					myName.Load(Server.MapPath(Request.ApplicationPath +"/Production/OrderPrint/printcomplete1.rpt"));
					// "未关闭" keeps rows whose status is neither 9 nor 0, and "已关闭" keeps status 9;
					// any other selection sets no record selection formula.
					if(RadioButtonList1.SelectedItem.Text=="未关闭")
					{
						// strend takes TextBox1 and becomes the lower bound (>=); strbegin takes
						// TextBox2 and becomes the upper bound (<=). Example: "P1" and "P9" give
						// {生产控制_已审订单.生产订单号} >= 'P1' AND ... <= 'P9', plus the status test.
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.生产订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
					}
					if(RadioButtonList1.SelectedItem.Text=="已关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.生产订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
					}

				}
				if(TextBox3.Text.Trim()=="销售订单号码")
				{
					myName.Load(Server.MapPath(Request.ApplicationPath +"/Production/OrderPrint/printcomplete2.rpt"));
					if(RadioButtonList1.SelectedItem.Text=="未关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.销售订单号} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.销售订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.销售订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
					}
					if(RadioButtonList1.SelectedItem.Text=="已关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.销售订单号} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.销售订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.销售订单号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
					}
				}
				if(TextBox3.Text.Trim()=="物料编号")
				{
					myName.Load(Server.MapPath(Request.ApplicationPath +"/Production/OrderPrint/printcomplete3.rpt"));
					if(RadioButtonList1.SelectedItem.Text=="未关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.物料编号} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.物料编号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.物料编号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
					}
					if(RadioButtonList1.SelectedItem.Text=="已关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.物料编号} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.物料编号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.物料编号} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
					}
				}
				if(TextBox3.Text.Trim()=="预完工日")
				{
					myName.Load(Server.MapPath(Request.ApplicationPath +"/Production/OrderPrint/printcomplete4.rpt"));
					if(RadioButtonList1.SelectedItem.Text=="未关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							// Date bounds go inside # delimiters as Crystal date literals, so they
							// pass through FormulaDate rather than FormulaText.
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.预完工日} >= #"+FormulaDate(strend)+"# AND {生产控制_已审订单.预完工日} <= #"+FormulaDate(strbegin)+"# AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.预完工日} <= #"+FormulaDate(strbegin)+"# AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
					}
					if(RadioButtonList1.SelectedItem.Text=="已关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.预完工日} >= #"+FormulaDate(strend)+"# AND {生产控制_已审订单.预完工日} <= #"+FormulaDate(strbegin)+"# AND {生产控制_已审订单.状态} = 9";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.预完工日} <= #"+FormulaDate(strbegin)+"# AND {生产控制_已审订单.状态} = 9";
						}
					}
				}
				if(TextBox3.Text.Trim()=="生产部门")
				{
					myName.Load(Server.MapPath(Request.ApplicationPath +"/Production/OrderPrint/printcomplete5.rpt"));
					if(RadioButtonList1.SelectedItem.Text=="未关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产部门} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.生产部门} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产部门} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0";
						}
					}
					if(RadioButtonList1.SelectedItem.Text=="已关闭")
					{
						string strend=TextBox1.Text.Trim();
						string strbegin=TextBox2.Text.Trim();
						if(strend!="")
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产部门} >= '"+FormulaText(strend)+"' AND {生产控制_已审订单.生产部门} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
						else
						{
							myName.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产部门} <= '"+FormulaText(strbegin)+"' AND {生产控制_已审订单.状态} = 9";
						}
					}
				}
				// The loaded ReportDocument is handed over in Session under reportSource, and
				// Response.Redirect then ends this request.
				Session["reportSource"]=myName;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) +"/Print/Default.htm");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp") //帮助
			{
				// Help is looked up first as a static file under the application's help folder,
				// then through DBUtil.IsHelpExists, and otherwise an info message is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Production\OrderPrint\printcomplete.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/OrderPrint/printcomplete.htm",250 );
				}
				else if(DBUtil.IsHelpExists("Production/OrderPrint/printcomplete.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/printcomplete.aspx",250 );
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
