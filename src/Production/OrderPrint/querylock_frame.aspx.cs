/*
 * Runs the range-picking dialog for locked parent items, where the user chooses a key kind in
 * RadioButtonList1 (production order number, sales order number or material number) and fills a
 * start value in TextBox1 and an end value in TextBox2. Page_Load reads query-string flags. A
 * double-click goes to OnDBClick, which opens a picker and records in ViewState which box and kind
 * it serves. A lost focus goes to OnBlur, which sends the typed value to a Judge_* method that
 * checks it against the database. Any other load treats the picker as having returned: it copies
 * the chosen value from Session into the box recorded earlier. Every path clears whichever box
 * breaks the rule start ≤ end. The confirm button stores kind, start and end in Session "Para" and
 * returns "SubmitForm" to the opener.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// querylock_frame 的摘要说明。
	/// </summary>
	public class querylock_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection object is shared by the three Judge_* methods, and each of them opens it
		/// and closes it within its own call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// db and bl arrive in the query string of the form's action; txtdb and txtbl name the
			// box involved.
			if(Request.QueryString["db"]=="true")//如果是双击
			{
				// Both scripts point the form action at a URL with its flag set to false, so a
				// later plain submit lands in the "returned" branch instead of repeating this one.
				JSUtil.ExecuteBlock(this,"window.document.querylock_frame.action=\"querylock_frame.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this,"window.document.querylock_frame.action=\"querylock_frame.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);				
			}
			else if(Request.QueryString["bl"]=="true")//如果是鼠标移除
			{
				JSUtil.ExecuteBlock(this,"window.document.querylock_frame.action=\"querylock_frame.aspx?bl=false\";");
				OnBlur(Request.QueryString["txtbl"]);
			}
			else //返回
			{			
				// Only one Session key is handled per load, checked in the order ProductionID,
				// BomID, ArrSale, and each one is removed once used so a later postback does not
				// apply it again.
				if(Session["ProductionID"]!=null)//如果选择了生产订单
				{
					// ViewState "Production" is written by OnDBClick: 1 means the start box was
					// double-clicked, 2 means the end box.
					if((int)ViewState["Production"]==1||(int)ViewState["Production"]==2)//起始 生产订单号码 或 结束 生产订单号码
					{					
						if((int)ViewState["Production"]==1)//如果是起始
						{
							TextBox1.Text=((string[])Session["ProductionID"])[0];
						}
						if((int)ViewState["Production"]==2)//如果是结束
						{
							TextBox2.Text=((string[])Session["ProductionID"])[0];
						}
						if(TextBox1.Text.Trim()!=""&&TextBox2.Text.Trim()!="")
						{
							// Example: start "P200" and end "P100" give string.Compare > 0, so the
							// box that was just filled is cleared and an alert is shown.
							if(string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim())>0)
							{
								if((int)ViewState["Production"]==1)
								{
									JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");	
									TextBox1.Text="";
									// ProductionID is removed before this return so the check does
									// not run again on the next plain postback.
									Session.Remove("ProductionID");
									return;
								}
								else if((int)ViewState["Production"]==2)
								{
									JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");	
									TextBox2.Text="";
									Session.Remove("ProductionID");
									return;
								}
							
							}
						
						}				
					}
					Session.Remove("ProductionID");
				}
				else if(Session["BomID"]!=null)//如果选择了物料编号
				{
					// Material branch with the same start/end rule; unlike the production branch,
					// it does not return early, so BomID is removed after the check in every case.
					if((int)ViewState["Stuff"]==1||(int)ViewState["Stuff"]==2)
					{
						if((int)ViewState["Stuff"]==1)
						{
							TextBox1.Text=Session["BomID"].ToString();
						}
						if((int)ViewState["Stuff"]==2)
						{
							TextBox2.Text=Session["BomID"].ToString();
						}
						if(TextBox1.Text.Trim()!=""&&TextBox2.Text.Trim()!="")
						{
							if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
							{
								if((int)ViewState["Stuff"]==1)
								{
									TextBox1.Text="";
									JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");							
								}
								if((int)ViewState["Stuff"]==2)
								{
									TextBox2.Text="";
									JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
								
								}
							}
						}					
					}
					Session.Remove("BomID");				
				}
				else if(Session["ArrSale"]!=null)
				{
					// The picker for sales orders puts its result in a string array, and only
					// element 0 is used as the order number.
					if((int)ViewState["Sale"]==1)
					{
						TextBox1.Text=((string[])Session["ArrSale"])[0];
					}
					if((int)ViewState["Sale"]==2)
					{
						TextBox2.Text=((string[])Session["ArrSale"])[0];
					}
					if(TextBox1.Text.Trim()!=""&&TextBox2.Text.Trim()!="")
					{
						if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
						{
							if((int)ViewState["Sale"]==1)
							{
								TextBox1.Text="";
								JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");							
							}
							if((int)ViewState["Sale"]==2)
							{
								TextBox2.Text="";
								JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
								
							}
						}
					}					
					Session.Remove("ArrSale");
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Chooses the picker page by the selected kind and records in ViewState which box (1
		/// start, 2 end) it will fill; Page_Load reads this after the picker returns.
		/// </summary>
		private void OnDBClick(string DBClick)//双击 线件单号 或 物料编号栏位时，出对话框
		{		
			if(DBClick=="TextBox1"||DBClick=="TextBox2")
			{
				if(RadioButtonList1.SelectedItem.Text.Trim()=="生产订单号码")
				{
					JSUtil.OpenDialog(this,"../Order/choose_productionno_dialog.aspx",550,450,"querylock_frame");
					if(DBClick=="TextBox1")//是起始 生产订单号码
						ViewState.Add("Production",1);
					if(DBClick=="TextBox2")//是结束 生产订单号码
						ViewState.Add("Production",2);
				}
				else if(RadioButtonList1.SelectedItem.Text.Trim()=="销售订单号码")
				{
					JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx",650,450,"querylock_frame");
					if(DBClick=="TextBox1")//是起始 销售订单号码
						ViewState.Add("Sale",1);
					if(DBClick=="TextBox2")//是结束 销售订单号码
						ViewState.Add("Sale",2);
				}
				else if(RadioButtonList1.SelectedItem.Text.Trim()=="物料编号")
				{	
					JSUtil.OpenDialog(this,"../Order/public_dialog.aspx",600,500,"querylock_frame");
					if(DBClick=="TextBox1")
						ViewState.Add("Stuff",1);
					if(DBClick=="TextBox2")
						ViewState.Add("Stuff",2);
				}						
			}
		}
		/// <summary>
		/// Runs the existence check only when the named box is not empty; blurring an empty box
		/// does nothing.
		/// </summary>
		private void OnBlur(string Blur)//验证 生产订单号 物料编号是否存在
		{
			if((Blur=="TextBox1"&&TextBox1.Text.Trim()!="")||(Blur=="TextBox2"&&TextBox2.Text.Trim()!=""))
			{
				if(RadioButtonList1.SelectedItem.Text.Trim()=="生产订单号码")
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
				else if(RadioButtonList1.SelectedItem.Text.Trim()=="销售订单号码")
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
				// A plain "if" rather than "else if", but the radio texts are distinct, so at most
				// one Judge_* call runs.
				if(RadioButtonList1.SelectedItem.Text.Trim()=="物料编号")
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
			
			}			
		}
		/// <summary>
		/// Accepts the id only if 生产控制_锁定母件 has a row with 类型 'M' or 'C' for it. On a miss, every
		/// box whose trimmed text equals the id is cleared, so two boxes holding the same missing
		/// id are both emptied. The range check then finds the changed box by comparing texts
		/// rather than by txtbl.
		/// </summary>
		private void Judge_Productionid(string productionid)
		{		
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "SELECT  生产订单号,行号  FROM 生产控制_锁定母件 where (类型='M' OR  类型='C') and  生产订单号=@productionid  ORDER BY 生产订单号 ASC" ;
			myCommand.Parameters.Add(new SqlParameter("@productionid",productionid==null?"":productionid));
			myCommand.Connection = sqlConnection1; 
			
			sqlConnection1.Open();
			SqlDataReader myReader1 = myCommand.ExecuteReader() ;		
			if(!myReader1.Read())
			{
				JSUtil.Alert(this,"您输入的生产订单号码不存在！");		
				if(TextBox1.Text.Trim()==productionid)
					TextBox1.Text="";
				if(TextBox2.Text.Trim()==productionid)
					TextBox2.Text="";
			}
			myReader1.Close();
			sqlConnection1.Close();	

			if(TextBox1.Text.Trim()!=""&&TextBox2.Text.Trim()!="")
			{
				if(string.Compare(TextBox1.Text.Trim(),TextBox2.Text.Trim())>0)
				{
					if(TextBox1.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");	
						TextBox1.Text="";
					}
					else if(TextBox2.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");	
						TextBox2.Text="";
					}
					
				}
						
			}
		}
		/// <summary>
		/// A material is accepted only if it appears in both the basic and the control table with
		/// 库存 'S', 购制 among M, P, W or C, and 使用状态 other than 4. On a miss it clears the box named
		/// by txtbl and returns before the range check.
		/// </summary>
		private void Judge_Stuff(string stuff)
		{			
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1; 
			sqlConnection1.Open();
			myCommand.CommandText="select 物料档案_基本档案.物料编号 from  物料档案_基本档案,物料档案_控制档案  where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4 and 物料档案_基本档案.物料编号=@stuff" ;			
			myCommand.Parameters.Add(new SqlParameter("@stuff",stuff==null?"":stuff));
			SqlDataReader myReader1 = myCommand.ExecuteReader() ;
			if(!myReader1.Read())
			{
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");		
				if(Request.QueryString["txtbl"]=="TextBox1")
					TextBox1.Text="";
				if(Request.QueryString["txtbl"]=="TextBox2")
					TextBox2.Text="";
				myReader1.Close();
				sqlConnection1.Close();
				return;
			}
			myReader1.Close();
			sqlConnection1.Close();	

			if(TextBox1.Text.Trim()!=""&&TextBox2.Text.Trim()!="")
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
		/// A sales order counts as existing if any of its lines has a status other than 'NA' or
		/// 'CL'. The miss and range handling mirror Judge_Stuff and likewise use txtbl to pick the
		/// box.
		/// </summary>
		private void Judge_Sale(string sale)
		{		
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1; 
			sqlConnection1.Open();
			myCommand.CommandText="SELECT DISTINCT 销售订单号,行号,物料编号,销售单位,数量,客户编号,状态  FROM 销售订单_订单子表 WHERE ( 状态 <> 'NA' ) AND  ( 状态 <> 'CL' ) AND 销售订单号=@sale" ;
			myCommand.Parameters.Add(new SqlParameter("@sale",sale==null?"":sale));
			SqlDataReader myReader1 = myCommand.ExecuteReader() ;		
			if(!myReader1.Read())
			{
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");		
				if(Request.QueryString["txtbl"]=="TextBox1")
					TextBox1.Text="";
				if(Request.QueryString["txtbl"]=="TextBox2")
					TextBox2.Text="";
				myReader1.Close();
				sqlConnection1.Close();
				return;
			}
			myReader1.Close();
			sqlConnection1.Close();	

			if(TextBox1.Text.Trim()!=""&&TextBox2.Text.Trim()!="")
			{
				if(string.Compare(TextBox1.Text.ToString().Trim(),TextBox2.Text.ToString().Trim())>0)
				{
					if(Request.QueryString["txtbl"]=="TextBox1")
					{						
						TextBox1.Text="";
						JSUtil.Alert(this,"起始销售订单单号应小于结束物料编号！");							
					}
					if(Request.QueryString["txtbl"]=="TextBox2")
					{
						TextBox2.Text="";
						JSUtil.Alert(this,"结束销售订单单号应大于起始物料编号！");							
					}
				}
			}
			
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The buttons are told apart by the string form of the sender, so that text must match
			// each button's ToString output.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnYes")
			{
				// Only the end value is required; an empty start is passed on as an empty string.
				if(TextBox2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"此栏位不可为空！");	
					JSUtil.ExecuteStartup(this,"window.document.all.TextBox2.focus();");
					return;
				}
				// Layout of "Para": [0] the kind's radio text, [1] the trimmed start, [2] the
				// trimmed end.
				string[] arrpara=new string[3];
				arrpara[0]=RadioButtonList1.SelectedItem.Text.Trim();
				arrpara[1]=TextBox1.Text.Trim();
				arrpara[2]=TextBox2.Text.Trim();
					
					
				Session.Add("Para",arrpara);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseParent(this);			
			}
			
		}

		/// <summary>
		/// Switching the kind clears both values, because a value of one kind is not valid for
		/// another; TextBox4 and TextBox5 act as the labels for the start and end boxes.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(RadioButtonList1.SelectedItem.Text=="销售订单号码")
			{
				TextBox1.Text="";
				TextBox2.Text="";
				TextBox4.Text="起始 销售订单号码：";
				TextBox5.Text="结束 销售订单号码：";
			}
			else if(RadioButtonList1.SelectedItem.Text=="物料编号")
			{
				TextBox1.Text="";
				TextBox2.Text="";
				TextBox4.Text="起始 物料编号：";
				TextBox5.Text="结束 物料编号：";
			}
			else if(RadioButtonList1.SelectedItem.Text=="生产订单号码")
			{
				TextBox1.Text="";
				TextBox2.Text="";
				TextBox4.Text="起始 生产订单号码：";
				TextBox5.Text="结束 生产订单号码：";
			}
		}


	}
}
