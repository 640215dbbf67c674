/*
 * Serves the criteria page for printing the lock report. The user picks a key type (sales order,
 * material or production order), enters a start and end key and a start and end completion date,
 * and the print button turns these into a Crystal Reports record-selection formula. Client script
 * posts back with query flags. db=true with txtdb opens a lookup dialog and stores in ViewState
 * which box asked for it. bl=true with txtbl checks a box after it loses focus, by parsing the
 * date or looking the key up in the database. On a later postback, Page_Load copies the dialog's
 * Session result into the box that asked, checks that start is not after end, and removes the
 * Session key.
 */
using System; 
using System.Web; 
using System.Web.SessionState; 
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient; 
using System.Configuration; 
using System.Globalization;
using CrystalDecisions.CrystalReports.Engine; 
using CrystalDecisions.Shared;
//**********添加锁定提示打印*************
namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// printlock_frame 的摘要说明。
	/// </summary>
	public class printlock_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		/// <summary>
		/// TextBox4 and TextBox5 hold the start and end captions, which
		/// RadioButtonList1_SelectedIndexChanged rewrites for each key type.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtDate1;

		/// <summary>
		/// Shared by the three Judge_ methods, each of which opens it and closes it again within a
		/// single call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtDate2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query flags are tested first, so a double-click or blur postback never consumes
			// a pending dialog result from Session in the same request.
			if(Request.QueryString["db"]=="true") //在TextBox上双击
			{ 
				JSUtil.ExecuteBlock(this,"window.document.printlock_frame.action=\"printlock_frame.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this,"window.document.printlock_frame.action=\"printlock_frame.aspx?db=false\";");
				// txtdb carries the client id of the box, for example "TextBox1", which OnDBClick
				// matches exactly.
				OnDBClick(Request.QueryString["txtdb"]);
			}
			else if (Request.QueryString["bl"]=="true")//在TextBox上失去焦点
			{
				JSUtil.ExecuteBlock(this,"window.document.printlock_frame.action=\"printlock_frame.aspx?bl=false\";");
				// txtbl names the box that lost focus, and the Judge_ methods read it again to
				// decide which box to clear.
				OnBlur(Request.QueryString["txtbl"]);
			}
			else if(Session["ProductionID"]!=null)//返回双击TextBox弹出窗口来的信息
			{
				// The cast expects OnDBClick to have stored this key on an earlier request;
				// ViewState carries it across postbacks. A value of 1 means the start box asked
				// for the lookup and 2 means the end box did.
				if ((int)ViewState["Production"]== 1 || (int)ViewState["Production"]== 2)
				{
					if ((int)ViewState["Production"]== 1)
					{
						// The production dialog returns a string array, and only its first element
						// is used as the order number.
						TextBox1.Text=((string[])Session["ProductionID"])[0];
					}
					if ((int)ViewState["Production"]== 2)
					{
						TextBox2.Text=((string[])Session["ProductionID"])[0];
					}
					if (TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
					{	
						// string.Compare orders the keys as text rather than numerically, so "10"
						// sorts before "9", and end "10" with start "9" counts as reversed.
						int intcompare=string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim());
						if (intcompare > 0)
						{
							if ((int)ViewState["Production"]== 1)
							{
								JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
								TextBox1.Text="";
								Session.Remove("ProductionID");
								return;
							}
							if ((int)ViewState["Production"]== 2)
							{
								JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
								TextBox2.Text="";
								Session.Remove("ProductionID");
								return;
							}
						}
					}
				}
				// The session value is removed so that a later postback does not copy the same
				// selection again. A failed range check removes it before it returns early.
				Session.Remove("ProductionID");
			}
			else if(Session["BomID"]!=null)//返回双击TextBox弹出窗口来的信息  物料编号
			{
				// The material dialog returns a single value, so ToString is used here instead of
				// an array index.
				if ((int)ViewState["Stuff"]== 1 || (int)ViewState["Stuff"]== 2)
				{
					if ((int)ViewState["Stuff"]== 1)
					{
						TextBox1.Text=Session["BomID"].ToString();
					}
					if ((int)ViewState["Stuff"]== 2)
					{
						TextBox2.Text=Session["BomID"].ToString();
					}
					if (TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
					{	
						int intcompare=string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim());
						if (intcompare > 0)
						{
							if ((int)ViewState["Stuff"]== 1)
							{
								TextBox1.Text="";
								JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
							}
							if ((int)ViewState["Stuff"]== 2)
							{
								TextBox2.Text="";
								JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
							}
						}
					}
				}
				// Removed whether or not the range check failed; in this branch a reversed range
				// clears the box but does not return early.
				Session.Remove("BomID");
			}
			else if(Session["ArrSale"]!=null)//返回双击TextBox弹出窗口来的信息  销售订单单号
			{
				// Unlike the production and material branches, this branch has no outer 1-or-2
				// guard; the two ifs alone pick the box.
				if ((int)ViewState["Sale"]== 1)
				{
					TextBox1.Text=((string[])Session["ArrSale"])[0];
				}
				if ((int)ViewState["Sale"]== 2)
				{
					TextBox2.Text=((string[])Session["ArrSale"])[0];
				}
				if (TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
				{	
					int intcompare=string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim());
					if (intcompare > 0)
					{
						if ((int)ViewState["Sale"]== 1)
						{
							TextBox1.Text="";
							JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
						}
						if ((int)ViewState["Sale"]== 2)
						{
							TextBox2.Text="";
							JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
						}
					}
				}
				Session.Remove("ArrSale");
			}

			else if(Session["mySelectedData"]!=null)//返回双击txtDate弹出窗口来的信息
			{
				if ((int)ViewState["Date"]== 1 || (int)ViewState["Date"]== 2)
				{
					if ((int)ViewState["Date"]== 1)
					{
						txtDate1.Text=Session["mySelectedData"].ToString();
					}
					if ((int)ViewState["Date"]== 2)
					{
						txtDate2.Text=Session["mySelectedData"].ToString();
					}
					if (txtDate2.Text.Trim()!="" && txtDate1.Text.Trim()!="")
					{
						// DateTime.Parse uses the server's current culture, so the dialog's date
						// text must be in a form that culture accepts.
						DateTime dt1=DateTime.Parse(txtDate1.Text.Trim());
						DateTime dt2=DateTime.Parse(txtDate2.Text.Trim());
						int i=DateTime.Compare(dt1,dt2);
						if (i>0)
						{
							if ((int)ViewState["Date"]== 1)
							{
								txtDate1.Text="";
								JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
							}
							if ((int)ViewState["Date"]== 2)
							{
								txtDate2.Text="";
								JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
							}
						}

					}


				}
				// Clearing the key stops the same picked date from being copied in again on later
				// postbacks.
				Session.Remove("mySelectedData");


			}

		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET 窗体设计器所必需的。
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
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "printlock_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Opens the lookup dialog that matches the box and stores under a key for each kind of
		/// lookup which box opened it (1 for start, 2 for end), so Page_Load can later route the
		/// result.
		/// </summary>
		private void OnDBClick(string DBClick) //双击日期框或编号框中在
		{
			if (DBClick=="txtDate1" || DBClick=="txtDate2")
			{
				// The last argument names this page's form, which the dialog uses as its target
				// when it returns.
				JSUtil.OpenDialog(this,"../Order/SelectStockData_dialog.aspx",300,220,"printlock_frame");
				if (DBClick=="txtDate1") ViewState.Add("Date",1);
				if (DBClick=="txtDate2") ViewState.Add("Date",2);

			}
			else if (DBClick=="TextBox1" || DBClick=="TextBox2")
			{
				// The selected radio text decides both which dialog opens and which ViewState key
				// records the box.
				if (RadioButtonList1.SelectedItem.Text.Trim()=="生产订单号码") //生产订单号码
				{
					JSUtil.OpenDialog(this,"../Order/choose_productionno_dialog.aspx",550,450,"printlock_frame");
					if (DBClick=="TextBox1") ViewState.Add("Production",1);
					if (DBClick=="TextBox2") ViewState.Add("Production",2);
				}
				else if (RadioButtonList1.SelectedItem.Text.Trim()=="销售订单号码") //销售订单号码
				{
					JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx",650,450,"printlock_frame"); 
					if (DBClick=="TextBox1") ViewState.Add("Sale",1);
					if (DBClick=="TextBox2") ViewState.Add("Sale",2);
				}
				else if (RadioButtonList1.SelectedItem.Text.Trim()=="物料编号") //物料编号
				{
					JSUtil.OpenDialog(this,"../Order/public_dialog.aspx",600,500,"printlock_frame"); //物料查询编号
					if (DBClick=="TextBox1") ViewState.Add("Stuff",1);
					if (DBClick=="TextBox2") ViewState.Add("Stuff",2);

				}
			}

		}	
		/// <summary>
		/// Only a box that lost focus and is not empty is checked; an emptied box is left as it is.
		/// </summary>
		private void OnBlur(string Blur) //在日期框或编号框中失去焦点
		{
			if ((txtDate1.Text!="" && Blur=="txtDate1") || (txtDate2.Text!="" && Blur=="txtDate2"))
			{
				if (Blur=="txtDate1")
					Judge_month_day_year(txtDate1.Text.Trim());
				else
					Judge_month_day_year(txtDate2.Text.Trim());
			}
			else if ((Blur=="TextBox1" && TextBox1.Text.Trim()!="") || (Blur=="TextBox2" && TextBox2.Text.Trim()!=""))
			{
				// These three tests are separate ifs, but because the radio text matches at most
				// one label, only one Judge_ method runs.
				if (RadioButtonList1.SelectedItem.Text.Trim()=="生产订单号码") //生产订单号码
				{
					if (Blur=="TextBox1") 
						Judge_Productionid(TextBox1.Text.Trim());
					else 
						Judge_Productionid(TextBox2.Text.Trim());
				}
				if (RadioButtonList1.SelectedItem.Text.Trim()=="销售订单号码")//销售订单号码
				{
					if (Blur=="TextBox1") 
						Judge_Sale(TextBox1.Text.Trim());
					else 
						Judge_Sale(TextBox2.Text.Trim());
				}
				if (RadioButtonList1.SelectedItem.Text.Trim()=="物料编号")//物料编号
				{
					if (Blur=="TextBox1") 
						Judge_Stuff(TextBox1.Text.Trim());
					else 
						Judge_Stuff(TextBox2.Text.Trim());
				}
			}
		}
		/// <summary>
		/// If parsing fails, the box named by txtbl is cleared and the range check is skipped. If
		/// parsing succeeds, the range check runs on both boxes.
		/// </summary>
		private void Judge_month_day_year(string date)//判断日期类型
		{
			try
			{
				DateTime dt=DateTime.Parse(date);
			}
			catch 
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
					if (Request.QueryString["txtbl"]=="txtDate1") 
						txtDate1.Text="";
					if (Request.QueryString["txtbl"]=="txtDate2") 
						txtDate2.Text="";
				return;
			}
			if (txtDate2.Text.Trim() != "" && txtDate1.Text.Trim() !="") //当两个日期都有值时进行判断
			{
				// The other date box was checked by its own blur or filled from the dialog, so
				// both values are expected to parse here.
				DateTime x1=System.Convert.ToDateTime(txtDate1.Text.Trim());
				DateTime x2=System.Convert.ToDateTime(txtDate2.Text.Trim());
				int i=DateTime.Compare(x1,x2);
				if (i > 0)
				{
					if (Request.QueryString["txtbl"]=="txtDate1")
					{
						txtDate1.Text="";
						JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
					}
					if (Request.QueryString["txtbl"]=="txtDate2")
					{
						txtDate2.Text="";
						JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
					}
				}			
			}
		}
		/// <summary>
		/// Checks that the production order exists among locked parent rows of type M or C. When it
		/// does not, every box holding exactly that value is cleared, which can be both boxes. Then
		/// the start/end range is checked.
		/// </summary>
		private void Judge_Productionid(string productionid) //判断生产订单号是否存在
		{
			SqlCommand mySqlCommand=new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			sqlConnection1.Open();	
			mySqlCommand.CommandText="SELECT  生产订单号,行号  FROM 生产控制_锁定母件 where (类型='M' OR  类型='C') and  生产订单号=@productionid  ORDER BY 生产订单号 ASC"; 
			mySqlCommand.Parameters.Add(new SqlParameter("@productionid",productionid));
			SqlDataReader Reader=mySqlCommand.ExecuteReader();
			// A row found means the number is valid and nothing else happens; only the missing
			// case needs an action.
			if (Reader.Read()==true)
			{
				
			}
			else
			{
				//此时数据为空，要弹出一个信息框提示
				JSUtil.Alert(this,"您输入的生产订单号码不存在！");
				if (TextBox1.Text.Trim()==productionid) 
					TextBox1.Text="";
				if (TextBox2.Text.Trim()==productionid)
					TextBox2.Text="";
			}
			Reader.Close();
			sqlConnection1.Close();
			// Runs even after a box was cleared above; a cleared box is empty, so the range test
			// is then skipped.
			if (TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
			{	
				int intcompare=string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim());
				if (intcompare > 0)
				{
					// The box is chosen by comparing its value with the checked id, not by txtbl.
					// If both boxes hold the same id, the start box is the one tested first.
					if (TextBox1.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
						TextBox1.Text="";
					
					}
					else if (TextBox2.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
						TextBox2.Text="";
					}
				}
			}
		}
		/// <summary>
		/// Works like Judge_Productionid, but when the material is missing it clears the box named
		/// by txtbl and returns before the range check.
		/// </summary>
		private void Judge_Stuff(string stuff) //判断物料编号是判存在
		{

			SqlCommand mySqlCommand=new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			sqlConnection1.Open();		
			// A material passes only if it has rows in both the basic and the control tables and
			// meets every condition in the WHERE clause; the value is sent as a parameter, not
			// spliced into the SQL.
			mySqlCommand.CommandText="select 物料档案_基本档案.物料编号 from  物料档案_基本档案,物料档案_控制档案  where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4 and 物料档案_基本档案.物料编号=@stuff"; ;
			mySqlCommand.Parameters.Add(new SqlParameter("@stuff",stuff));

			SqlDataReader Reader=mySqlCommand.ExecuteReader();
			if (Reader.Read()==true)
			{
				
			}
			else
			{
				//此时数据为空，要弹出一个信息框提示
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
				if (Request.QueryString["txtbl"]=="TextBox1")
					TextBox1.Text="";
				if (Request.QueryString["txtbl"]=="TextBox2")
					TextBox2.Text="";
			    // The reader and the connection are closed here as well because the early return
			    // skips the closing calls below.
			    Reader.Close();
			    sqlConnection1.Close();
				return;
			}
			Reader.Close();
			sqlConnection1.Close();
			if (TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
			{	
				int intcompare=string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim());
				if (intcompare > 0)
				{
					if (Request.QueryString["txtbl"]=="TextBox1")
					{
						TextBox1.Text="";
						JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
					}
					if (Request.QueryString["txtbl"]=="TextBox2")
					{
						TextBox2.Text="";
						JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
					}
				}
			}


		}
		/// <summary>
		/// Checks that a sales order has at least one line whose status is neither NA nor CL, then
		/// checks the range as Judge_Stuff does.
		/// </summary>
		private void Judge_Sale(string sale) //判断销售单号是否存在
		{

			SqlCommand mySqlCommand=new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			sqlConnection1.Open();		
			mySqlCommand.CommandText="SELECT DISTINCT 销售订单号,行号,物料编号,销售单位,数量,客户编号,状态  FROM 销售订单_订单子表 WHERE ( 状态 <> 'NA' ) AND  ( 状态 <> 'CL' ) AND 销售订单号=@sale";
			mySqlCommand.Parameters.Add(new SqlParameter("@sale",sale));
			SqlDataReader Reader=mySqlCommand.ExecuteReader();
			if (Reader.Read()==true)
			{
				
			}
			else
			{
				//此时数据为空，要弹出一个信息框提示
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");
				//此时数据为空，要弹出一个信息框提示
				if (Request.QueryString["txtbl"]=="TextBox1")
					TextBox1.Text="";
				if (Request.QueryString["txtbl"]=="TextBox2")
					TextBox2.Text="";
				Reader.Close();
				sqlConnection1.Close();
				return;
			}
			Reader.Close();
			sqlConnection1.Close();
			if (TextBox1.Text.Trim()!="" && TextBox2.Text.Trim()!="")
			{	
				int intcompare=string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim());
				if (intcompare > 0)
				{
					if (Request.QueryString["txtbl"]=="TextBox1")
					{
						TextBox1.Text="";
						JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
					}
					if (Request.QueryString["txtbl"]=="TextBox2")
					{
						TextBox2.Text="";
						JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
					}
				}
			}
		}
		/// <summary>
		/// The button is identified by comparing sender.ToString() with the exact text shown; the
		/// three tests are separate ifs.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) //打印或关闭
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnPrint") 
			{
				// Only the end key and end date are required. Every formula below uses second1 and
				// second2 as upper bounds, while the start values are optional lower bounds.
				if (TextBox2.Text.Trim()==""  || txtDate2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
					if (TextBox2.Text.Trim()=="")
						JSUtil.ExecuteStartup(this,"window.document.all.TextBox2.focus();");
					else if (txtDate2.Text.Trim()=="")
						JSUtil.ExecuteStartup(this,"window.document.all.txtDate2.focus();");
					return;
				}
				//运行水晶报表打印锁定控制
				ReportDocument nyReportDocument=new ReportDocument();
				if (RadioButtonList1.SelectedItem.Text=="销售订单号码") //销售订单号查询
				{
					nyReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/Production/OrderPrint/printlock1.rpt"));
					// 取出参数的数据
					string first1=FormulaText(TextBox1.Text.Trim());
					string second1=FormulaText(TextBox2.Text.Trim());
					string first2=FormulaDate(txtDate1.Text.Trim());
					string second2=FormulaDate(txtDate2.Text.Trim());
					// There are four cases, depending on which start values are present: both, the
					// key only, the date only, or neither. Each missing start simply drops its
					// lower bound. Keys go in single quotes and dates in #...# literals.
					if (first1!="" && first2!="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.销售订单号} >= '"+first1+"' AND {生产控制_锁定母件.销售订单号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} >= #"+first2+"# AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else  if (first1!="" && first2=="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.销售订单号} >= '"+first1+"' AND {生产控制_锁定母件.销售订单号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else  if (first1=="" && first2!="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.销售订单号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} >= #"+first2+"# AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.销售订单号} <= '"+second1+"'  AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
				}

				// Same formula shape as the sales-order branch, filtering on the material field
				// and using the second report file.
				if (RadioButtonList1.SelectedItem.Text=="物料编号") //物料编号查
				{
					nyReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/Production/OrderPrint/printlock2.rpt"));
					// 取出参数的数据
					string first1=FormulaText(TextBox1.Text.Trim());
					string second1=FormulaText(TextBox2.Text.Trim());
					string first2=FormulaDate(txtDate1.Text.Trim());
					string second2=FormulaDate(txtDate2.Text.Trim());
					if (first1!="" && first2!="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.物料编号} >= '"+first1+"' AND {生产控制_锁定母件.物料编号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} >= #"+first2+"# AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else  if (first1!="" && first2=="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.物料编号} >= '"+first1+"' AND {生产控制_锁定母件.物料编号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else  if (first1=="" && first2!="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.物料编号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} >= #"+first2+"# AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.物料编号} <= '"+second1+"'  AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
				}

	  			// Same formula shape, filtering on the production order field and using the third
	  			// report file.
	  			if (RadioButtonList1.SelectedItem.Text=="生产订单号码")//生产订单号码查
				{
					nyReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/Production/OrderPrint/printlock3.rpt"));
					// 取出参数的数据
					string first1=FormulaText(TextBox1.Text.Trim());
					string second1=FormulaText(TextBox2.Text.Trim());
					string first2=FormulaDate(txtDate1.Text.Trim());
					string second2=FormulaDate(txtDate2.Text.Trim());
					if (first1!="" && first2!="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.生产订单号} >= '"+first1+"' AND {生产控制_锁定母件.生产订单号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} >= #"+first2+"# AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else  if (first1!="" && first2=="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.生产订单号} >= '"+first1+"' AND {生产控制_锁定母件.生产订单号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else  if (first1=="" && first2!="")
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.生产订单号} <= '"+second1+"' AND {生产控制_锁定母件.预完工日} >= #"+first2+"# AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
					else
					{
						nyReportDocument.DataDefinition.RecordSelectionFormula="{生产控制_锁定母件.生产订单号} <= '"+second1+"'  AND {生产控制_锁定母件.预完工日} <= #"+second2+"# ";
					}
				}		
				// The shared print page reads the report from this Session key, so it must be set
				// before the redirect.
				Session["reportSource"]=nyReportDocument;
				// Response.Redirect with one argument ends the current request, so no code after
				// it in this handler runs.
				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
			}
 			if(sender.ToString()=="ToolbarButton - btnHelp") 
			{
				string url;
				// The help page is looked for first as a static file, then through DBUtil. If
				// neither exists, an alert shows the text returned by Info.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\OrderPrint\\printlock.htm"))
				{
					url=Request.ApplicationPath+"/help/Production/OrderPrint/printlock.htm";
					JSUtil.OpenIEWindowRight(this,url,250);

				}	
				else if (DBUtil.IsHelpExists("Production/OrderPrint/printlock.aspx"))
				{
					url=Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/OrderPrint/printlock.aspx";
					JSUtil.OpenIEWindowRight(this,url,250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}

			}
		}

		private static string FormulaText(string value) //水晶报表公式中的字符串内容
		{
			// Doubling single quotes keeps a key inside its quoted formula literal; for example,
			// A'B becomes A''B.
			return value.Replace("'", "''");
		}

		private static string FormulaDate(string value) //水晶报表公式中的日期内容
		{
			if (value=="")
				return value;
			// An empty value is returned unchanged so the callers' empty tests still work.
			// Otherwise the date is parsed with the server culture and rewritten in a fixed
			// invariant format, so the #...# literal does not depend on that culture. A value
			// without a time gets 00:00:00.
			return DateTime.Parse(value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Switching the key type clears all four inputs, so a key of one type is never printed or
		/// checked as another, and it rewrites the two captions to match.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (RadioButtonList1.SelectedItem.Text=="销售订单号码")
			{
				TextBox1.Text="";
				TextBox2.Text="";
				txtDate1.Text="";
				txtDate2.Text="";
				TextBox4.Text="起始 销售订单号码：";
				TextBox5.Text="结束 销售订单号码：";
			}
			else if (RadioButtonList1.SelectedItem.Text=="物料编号")
			{
				TextBox1.Text="";
				TextBox2.Text="";
				txtDate1.Text="";
				txtDate2.Text="";
				TextBox4.Text="起始 物料编号：";
				TextBox5.Text="结束 物料编号：";
			}
			else if (RadioButtonList1.SelectedItem.Text=="生产订单号码")
			{
				TextBox1.Text="";
				TextBox2.Text="";
				txtDate1.Text="";
				txtDate2.Text="";
				TextBox4.Text="起始 生产订单号码：";
				TextBox5.Text="结束 生产订单号码：";
			}
		}	
	}
}
