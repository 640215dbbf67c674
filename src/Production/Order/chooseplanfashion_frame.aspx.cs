/*
 * Builds a selection dialog where the user picks one of three filter modes (planner with a
 * completion-date range, sales-order range, or material range) and returns the chosen bounds
 * through Session. Page_Load drives most of the work. The db and bl query-string flags route
 * double-clicks to OnDBClick and blur events to OnBlur. OnDBClick opens a picker and records in
 * ViewState whether the start (1) or end (2) box asked, while OnBlur checks typed values against
 * the database or by date parsing. On a later load, a value found in Session is copied into the
 * recorded box and the start/end order is checked. Toolbar1_ButtonClick packs the bounds into
 * Session["arrPara"] and the mode text into Session["ChoosedItem"].
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// Summary description for chooseplanfashion_frame.
	/// </summary>
	public class chooseplanfashion_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtPlanman1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtPlanman2;
		protected System.Web.UI.WebControls.TextBox TxtDate1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtSaleno1;
		protected System.Web.UI.WebControls.TextBox txtSaleno2;
		protected System.Web.UI.WebControls.TextBox txtSaleid1;
		protected System.Web.UI.WebControls.TextBox txtSaleid2;
		protected System.Web.UI.WebControls.TextBox txtStuffno1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtStuffno2;

		//连接数据库
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			
			if(!IsPostBack)
			{
				// Clearing both keys on the first request means anything read from them after this
				// dialog closes can only have been written by this run's OK button.
				Session.Remove("ChoosedItem");
				Session.Remove("arrPara");
				
				// Only the planner-mode controls start visible; the sales-order and material
				// controls stay hidden until RadioButtonList1 switches mode.
				Label6.Visible = false;
				Label7.Visible = false;
				Label8.Visible = false;
				Label9.Visible = false;
	            Label10.Visible = false;
				Label11.Visible = false;
				txtStuffno1.Visible = false;
				txtStuffno2.Visible = false;
				txtSaleid1.Visible = false;
				txtSaleid2.Visible = false;
				txtSaleno1.Visible = false;
				txtSaleno2.Visible = false; 
							
			}
			//对起始及结束日期输入框做的限制
			if(Request.QueryString["db"]=="true")
			{
				// Both action rewrites are emitted before the double-click is handled, pointing
				// the form's next post at the page with the flags false. The return skips the
				// Session checks below, which only apply on a later load after a picker has left
				// its result.
				JSUtil.ExecuteBlock(this ,"window.document.chooseplanfashion_frame.action=\"chooseplanfashion_frame.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this ,"window.document.chooseplanfashion_frame.action=\"chooseplanfashion_frame.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);
				return;
			}
			else
				if(Request.QueryString["bl"]=="true")
				{
					JSUtil.ExecuteBlock(this ,"window.document.chooseplanfashion_frame.action=\"chooseplanfashion_frame.aspx?bl=false\";");
					// A blur is validated on its own load and returns, so Session values are not
					// consumed in the same request.
					OnBlur(Request.QueryString["txtbl"]);
					return;
				}

			// At most one picked value is consumed per load, checked in the order date, material,
			// sales order. Each key is removed once handled, so a later postback does not apply it
			// again.
			if(Session["mySelectedData"] != null)
			{
				// ViewState["Date"] holds the 1 or 2 that OnDBClick stored when the start or end
				// date box was double-clicked.
				if((int)ViewState["Date"] == 1 || (int)ViewState["Date"] == 2)
				{
					if ((int)ViewState["Date"] == 1)
					{	
						TxtDate1.Text = Session["mySelectedData"].ToString();
					}
					if((int)ViewState["Date"] == 2)

					{
						txtDate2.Text = Session["mySelectedData"].ToString();
					}
					// DBDate runs only when both ends are filled, so picking a single date never
					// triggers the order check.
					if(txtDate2.Text.Trim() != "" && TxtDate1.Text.Trim() != "")
					{
						DBDate();
					}
				}
				Session.Remove("mySelectedData");
			}
			else
			{
				if(Session["BomID"] != null)
				{
					if((int)ViewState["Stuff"] == 1 || (int)ViewState["Stuff"] == 2)
					{
						if ((int)ViewState["Stuff"] == 1)
						{	
							txtStuffno1.Text = Session["BomID"].ToString();
						}
						if((int)ViewState["Stuff"] == 2)
						{
							txtStuffno2.Text = Session["BomID"].ToString();
						}
						// String.Compare compares text, not numbers. For example, start "M9" and
						// end "M10" compare greater than zero because '9' sorts after '1', so that
						// pair is rejected.
						if( txtStuffno1.Text.Trim() != "" && txtStuffno2.Text.Trim() != "" && String.Compare(txtStuffno1.Text.ToString().Trim(),txtStuffno2.Text.ToString().Trim())> 0)
						{
							// Only the box that was just filled is cleared, so the earlier entry
							// survives.
							if ((int)ViewState["Stuff"] == 1)
							{
								txtStuffno1.Text="";
								JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
							}
							if ((int)ViewState["Stuff"] == 2)
							{
								txtStuffno2.Text="";
								JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
							}
						}
					}
					Session.Remove("BomID");
				}
				else
				{
				if(Session["ArrSale"] != null)
				  {
                       // The Session array carries the order number at index 0 and its line number
                       // at index 1; both go to the same side.
                       if((int)ViewState["Sale"] == 1)
					    {	
						   txtSaleno1.Text = ((String[])Session["ArrSale"])[0];
						   txtSaleid1.Text = ((String[])Session["ArrSale"])[1];
					
					    }
					   if((int)ViewState["Sale"] == 2)
					   {
						  txtSaleno2.Text = ((String[])Session["ArrSale"])[0];
						   txtSaleid2.Text = ((String[])Session["ArrSale"])[1];
					   }
					   
					   
					   // Only the order numbers are range-checked here; line numbers are not
					   // compared on this path.
					   if( txtSaleno1.Text.Trim() != "" && txtSaleno2.Text.Trim() != "" && String.Compare(txtSaleno1.Text.ToString().Trim(),txtSaleno2.Text.ToString().Trim())> 0)
					   {
					   		if ((int)ViewState["Sale"] == 1)
							{
								txtSaleno1.Text="";
								txtSaleid1.Text="";
								JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
							}
							if ((int)ViewState["Sale"] == 2)
							{
								txtSaleno2.Text="";
								txtSaleid2.Text="";
								JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
							}
					   }
					   
					   Session.Remove("ArrSale");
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
		
		//对起始及结束日期输入框做的限制
		private void OnDBClick(string DBClick)
		{
			// Each double-click target opens its own picker at a fixed pixel size and tags the
			// side in ViewState. StateBag.Add overwrites an existing key, so the last double-click
			// decides which box receives the picked value.
			if(DBClick == "DBDate1" || DBClick == "DBDate2")
			{
				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx", 300, 220, "chooseplanfashion_frame");
				if(DBClick == "DBDate1")
				{
					ViewState.Add("Date",1);
				}
				if(DBClick == "DBDate2")
				{
                    ViewState.Add("Date",2);
				}
				
			}
			else
				if(DBClick == "DBStuffno1" || DBClick == "DBStuffno2")
			    {
				   JSUtil.OpenDialog(this,"public_dialog.aspx", 600, 500, "chooseplanfashion_frame");
				   if(DBClick == "DBStuffno1")
				   {
					    ViewState.Add("Stuff",1);
				   }
				   if(DBClick == "DBStuffno2")
				   {
					  ViewState.Add("Stuff",2);
				   }
			    }
			else
				if(DBClick == "DBSaleno1" || DBClick == "DBSaleno2")
				{
					JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx", 650, 450, "chooseplanfashion_frame");
				  
					if(DBClick == "DBSaleno1")
					{
						ViewState.Add("Sale",1);
					}
					if(DBClick == "DBSaleno2")
					{
						ViewState.Add("Sale",2);
					}
				}
			
		}
		
		//判断起始日期与结束日期的大小
		private void DBDate()
		{
			
			// Convert.ToDateTime parses with the current culture; text it cannot parse raises a
			// FormatException out of this method.
			System.DateTime sDate = System.Convert.ToDateTime(TxtDate1.Text.Trim());
			System.DateTime eDate = System.Convert.ToDateTime(txtDate2.Text.Trim());
			// Equal dates pass. Only a start later than the end clears the box named by
			// ViewState["Date"].
			if(System.DateTime.Compare(sDate,eDate)>0)
			{
				if((int)ViewState["Date"] == 1)
				{
					TxtDate1.Text="";
					JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
				}
				if((int)ViewState["Date"] == 2)
				{
					txtDate2.Text="";
					JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
				}
			}
		}

		//对起始及结束日期输入框做的限制
		private void OnBlur(string Blur)
		{
			// && binds tighter than ||, so each half pairs a non-empty box with its own blur tag,
			// and an empty box skips validation. The else-if chain means one blur checks one
			// field.
			if(TxtDate1.Text != "" && Blur == "BUDate1" || txtDate2.Text != "" && Blur == "BUDate2")
			{
				if(Blur == "BUDate1")
				{
					Judge_month_day_year(TxtDate1.Text.Trim());
			   }
				else
			  {
				 Judge_month_day_year(txtDate2.Text.Trim());
			  }
				
			}
				//对输入的物料编号做的判断
			else
				if(txtStuffno1.Text != "" && Blur == "BUStuffno1" || txtStuffno2.Text != "" && Blur == "BUStuffno2")
				{
				  if(Blur == "BUStuffno1")
				   {
					   Judge_Stuff(txtStuffno1.Text.Trim());
				   } 
				   else
				  {
					 Judge_Stuff(txtStuffno2.Text.Trim());
				  }
				}
			 
			  //对输入的销售订单单号做的判断
			else
				if(txtSaleno1.Text != "" && Blur == "BUSaleno1" || txtSaleno2.Text != "" && Blur == "BUSaleno2")
				{
					if(Blur == "BUSaleno1")
					{
						Judge_Sale(txtSaleno1.Text.Trim());
					}
					else
					{
						Judge_Sale(txtSaleno2.Text.Trim());
					}
			    }
			 
		}
		
		//费判断销售订单单号的函数
		private void Judge_Sale(string sale)
		{
			System.Data.SqlClient.SqlDataReader dr;
			System.Data.SqlClient.SqlCommand ssqlc = new System.Data.SqlClient.SqlCommand();
			ssqlc.Connection = sqlConnection1;
			sqlConnection1.Open();
			// An order number is accepted only if the plan table has a row with positive 修改计划量 and
			// 类型 0 or 2, joined to a sales-order line with the same number and line. Only the
			// first matching row is read.
			ssqlc.CommandText= "SELECT 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号 FROM 计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号 and  计划管理_供需主表.预测单号=@sale";
			ssqlc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@sale", sale));
            dr=ssqlc.ExecuteReader();
			if(dr.Read())
			{
				// The side to fill comes from the txtbl query value, not from the sale argument;
				// column 1 of the row is the line number.
				if(Request.QueryString["txtbl"] == "BUSaleno1")
				{
					txtSaleid1.Text = dr[1].ToString();
				}
				if(Request.QueryString["txtbl"] == "BUSaleno2")
				{
					txtSaleid2.Text = dr[1].ToString();
				}
			}
			else
			{
				JSUtil.Alert(this, "您输入的销售订单单号不存在！请双击选择。");

				if(Request.QueryString["txtbl"] == "BUSaleno1")
				{
					txtSaleid1.Text = "";
					txtSaleno1.Text = "";
				}
				if(Request.QueryString["txtbl"] == "BUSaleno2")
				{
					txtSaleid2.Text = "";
					txtSaleno2.Text = "";
				}
				// The reader and connection are closed on both paths before leaving, since the
				// shared connection must be closed for the next open.
				dr.Close();
				sqlConnection1.Close();
				return;
			}
			dr.Close();
			sqlConnection1.Close();  
				
			// The range check runs only when both order numbers are present after the lookup
			// succeeded.
			if(txtSaleno1.Text.Trim() != "" && txtSaleno2.Text.Trim() != "")
			{
				if(String.Compare(txtSaleno1.Text.ToString().Trim(),txtSaleno2.Text.ToString().Trim())> 0)
				{
					if(Request.QueryString["txtbl"] == "BUSaleno1")
					{
				       	txtSaleid1.Text = "";
					    txtSaleno1.Text="";
					    JSUtil.Alert(this,"起始销售订单单号应小于结束物料编号！");
				    }
				    if(Request.QueryString["txtbl"] == "BUSaleno2")
				    {
					   txtSaleid2.Text = "";
					   txtSaleno2.Text="";
					   JSUtil.Alert(this,"结束销售订单单号应大于起始物料编号！");
				     }
			       }	
						
				if(txtSaleno1.Text.Trim()==txtSaleno2.Text.Trim() && txtSaleid1.Text.Trim()!=txtSaleid2.Text.Trim())
				{
				  	JSUtil.Alert(this,"起始销售订单单号的行号应等于结束销售订单单号！");
					if(Request.QueryString["txtbl"] == "BUSaleno1")
				    {
					   txtSaleid1.Text = "";
					}
			
					if(Request.QueryString["txtbl"] == "BUSaleno2")
					{
						txtSaleid2.Text = "";
					}
			    }
			}
		}
		
		//费判断物料编号的函数
		private void Judge_Stuff(string stuff)
		{
			System.Data.SqlClient.SqlDataReader dr;
			System.Data.SqlClient.SqlCommand ssqlc = new System.Data.SqlClient.SqlCommand();
			ssqlc.Connection = sqlConnection1;
			sqlConnection1.Open();
			// A material number is accepted only if it exists in both tables with 库存 'S', 购制 one
			// of M, P, W or C, and 使用状态 other than 4.
			ssqlc.CommandText = "select 物料档案_基本档案.物料编号 from  物料档案_基本档案,物料档案_控制档案  where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4 and 物料档案_基本档案.物料编号=@stuff";
			ssqlc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stuff", stuff));
			dr=ssqlc.ExecuteReader();
			if(!dr.Read())
			{
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
				if(Request.QueryString["txtbl"] == "BUStuffno1")
				{
				   txtStuffno1.Text=""; 
				}
				if(Request.QueryString["txtbl"] == "BUStuffno2")
				{
				   txtStuffno2.Text=""; 
				}
				dr.Close();
				sqlConnection1.Close();
				return;
			}
			dr.Close();
			sqlConnection1.Close();
		
		     
			// Same order rule as for picked values in Page_Load, but the side cleared is taken
			// from txtbl instead of ViewState.
			if(txtStuffno1.Text.Trim() != "" && txtStuffno2.Text.Trim() != "" && String.Compare(txtStuffno1.Text.ToString().Trim(),txtStuffno2.Text.ToString().Trim())> 0)
			{
				if(Request.QueryString["txtbl"] == "BUStuffno1")
				{
					txtStuffno1.Text="";
					JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
				}
				if(Request.QueryString["txtbl"] == "BUStuffno2")
				{
					txtStuffno2.Text="";
					JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
				}
			}
		}

		//费判断输入日期类型是否符合格式
		private void Judge_month_day_year(string date)
		{
			try
			{
				// DateTime.Parse serves only as a format test. The value is discarded, and the
				// range check below parses both boxes again.
				System.DateTime TempData = System.DateTime.Parse(date);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				if(Request.QueryString["txtbl"] == "BUDate1")
				{
					TxtDate1.Text = "";
				}
				if(Request.QueryString["txtbl"] == "BUDate2")
				{
					txtDate2.Text = "";
				}
				return;
			}
		
		     
			// The order check needs both dates; with only one filled, any parseable date is kept.
			if(txtDate2.Text.Trim() != "" && TxtDate1.Text.Trim() != "")
			{
				
				System.DateTime sDate = System.Convert.ToDateTime(TxtDate1.Text.Trim());
				System.DateTime eDate = System.Convert.ToDateTime(txtDate2.Text.Trim());
				if(System.DateTime.Compare(sDate,eDate)>0)
				{
					if(Request.QueryString["txtbl"] == "BUDate1")
					{
						TxtDate1.Text="";
						JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
					}
					if(Request.QueryString["txtbl"] == "BUDate2")
					{
						txtDate2.Text="";
						JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
					}
				}
			}
		}

		//当单选钮发生变化时，改变界面情况
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            //按照规划员显示界面
			if(RadioButtonList1.SelectedItem.Text == "按照—规划员")
			{
				// Each branch shows its own mode's controls, empties the boxes it reveals and
				// hides the rest. Text left in a hidden mode is therefore cleared when that mode
				// is picked again.
				Label2.Visible = true;
				Label3.Visible = true;
				Label4.Visible = true;
				Label5.Visible = true;
				txtDate2.Visible = true;
				TxtDate1.Visible = true;
				txtPlanman1.Visible = true;
				txtPlanman2.Visible = true;
				
				txtDate2.Text = "";
				TxtDate1.Text = "";
				txtPlanman1.Text = "";
				txtPlanman2.Text = "";
				
				Label6.Visible = false;
				Label7.Visible = false;
				Label8.Visible = false;
				Label9.Visible = false;
	            Label10.Visible = false;
				Label11.Visible = false;
				txtStuffno1.Visible = false;
				txtStuffno2.Visible = false;
				txtSaleid1.Visible = false;
				txtSaleid2.Visible = false;
				txtSaleno1.Visible = false;
				txtSaleno2.Visible = false; 
				
				
			}
			else
				//按照销售订单显示界面
				if(RadioButtonList1.SelectedItem.Text == "按照—销售订单")
			{
				Label6.Visible = true;
				Label7.Visible = true;
				Label8.Visible = true;
				Label9.Visible = true;
				txtSaleid1.Visible = true;
				txtSaleid2.Visible = true;
				txtSaleno1.Visible = true;
				txtSaleno2.Visible = true;
				
				txtSaleid1.Text = "";
				txtSaleid2.Text = "";
				txtSaleno1.Text = "";
				txtSaleno2.Text = "";
				 
				
				Label2.Visible = false;
				Label3.Visible = false;
				Label4.Visible = false;
				Label5.Visible = false;
	            Label10.Visible = false;
				Label11.Visible = false;
				txtStuffno1.Visible = false;
				txtStuffno2.Visible = false;
				txtDate2.Visible = false;
				TxtDate1.Visible = false;
				txtPlanman1.Visible = false;
				txtPlanman2.Visible = false;
			}
			else
				//按照物料
				if(RadioButtonList1.SelectedItem.Text == "按照—物料")
			{
				Label10.Visible = true;
				Label11.Visible = true;
				txtStuffno1.Visible = true;
				txtStuffno2.Visible = true;
				txtStuffno1.Text = "";
				txtStuffno2.Text = "";
				
				Label2.Visible = false;
				Label3.Visible = false;
				Label4.Visible = false;
				Label5.Visible = false;
				Label6.Visible = false;
				Label7.Visible = false;
				Label8.Visible = false;
				Label9.Visible = false;
				txtSaleid1.Visible = false;
				txtSaleid2.Visible = false;
				txtSaleno1.Visible = false;
				txtSaleno2.Visible = false; 
				txtDate2.Visible = false;
				TxtDate1.Visible = false;
				txtPlanman1.Visible = false;
				txtPlanman2.Visible = false;
			}
		}

		//按“确定”、“取消”按钮后的设置

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is recognised by the string sender.ToString() returns, which combines the
			// toolbar button type and its id.
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
               //按“确定”后，若按照规划员，则得到其参数，存入数组后保存
				if(RadioButtonList1.SelectedItem.Text.Trim() == "按照—规划员")
				{
					// The end bounds are required, while start bounds may stay empty and are
					// passed on as empty strings.
					if(txtPlanman2.Text.Trim() == "" || txtDate2.Text.Trim() == "")
					{
					    JSUtil.Alert(this,"结束规划人员或结束完工日期不能为空！");
						return;
					}
					// Planner layout: start planner, end planner, start date, end date.
					String[] arr=new String[4];
				    arr[0] = txtPlanman1.Text.Trim();
				    arr[1] = txtPlanman2.Text.Trim();
				    arr[2] = TxtDate1.Text.Trim();
				    arr[3] = txtDate2.Text.Trim();
					Session.Add("arrPara",arr);
				}
				//按“确定”后，若按照销售订单单号，则得到其参数，存入数组后保存
				if(RadioButtonList1.SelectedItem.Text == "按照—销售订单")
				{
					if(txtSaleno2.Text.Trim() == "" || txtSaleid2.Text.Trim() == "")
					{
						JSUtil.Alert(this,"结束销售订单单号和行号不能为空！");
						return;
					}
					// An empty start order is allowed, but a filled start order must come with its
					// line number.
					if(txtSaleno1.Text.Trim() != "" && txtSaleid1.Text.Trim() == "")
					{
						JSUtil.Alert(this,"开始销售订单单号和行号不能为空！");
						return;
					}
					
					// Sales layout: start order, start line, end order, end line.
					String[] a=new String[4];
				    a[0] = txtSaleno1.Text.Trim();
				    a[1] = txtSaleid1.Text.Trim();
				    a[2] = txtSaleno2.Text.Trim();
				    a[3] = txtSaleid2.Text.Trim();
					Session.Add("arrPara",a);
				}
				//按“确定”后，若按照物料编号，则得到其参数，存入数组后保存
				if(RadioButtonList1.SelectedItem.Text == "按照—物料")
				{
					if(txtStuffno2.Text.Trim() == "")
					{
						JSUtil.Alert(this,"结束物料编号不能为空！");
						return;
					}
					
					// Material mode stores only two entries, start and end number.
					String[] b=new String[2];
				    b[0] = txtStuffno1.Text.Trim();
				    b[1] = txtStuffno2.Text.Trim();
					Session.Add("arrPara",b);
				}
				
				// ChoosedItem tells the reader of arrPara which of the three layouts it holds. Any
				// failed check returns earlier and writes neither key.
				Session.Add("ChoosedItem",RadioButtonList1.SelectedItem.Text.Trim());
				
				// OK sets window.returnValue to "SubmitForm" before closing. Exit closes without
				// setting it or touching Session.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);

			}
			else
				if(sender.ToString() == "ToolbarButton - btnExit")
				{
					JSUtil.CloseWindow(this);		
				}
		}
	}
}
