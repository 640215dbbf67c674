/*
 * Lets the user choose either a range of sales order numbers with line numbers or a range of
 * material numbers, then hands that range back to the opening window. Double-clicks and blurs
 * arrive as requests flagged db or bl, with the field name in the query string. A double-click
 * opens a picker dialog and records in ViewState which box it serves; a later load copies the
 * picker's Session result into that box. Blurred values are checked against the database and
 * against the other end of the range, and the confirm button stores the range in
 * Session["arrPara"] for the list pages.
 */
using System;
using System.Data.SqlClient; 
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;



namespace brametra.Production.Order
{
	/// <summary>
	/// lockplan_choose 的摘要说明。
	/// </summary>
	public class lockplan_choose : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance; Judge_Sale and Judge_Stuff each open it and close it
		/// again before returning, so it is closed between calls.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStuff2;
		protected System.Web.UI.WebControls.TextBox txtseq2;
		protected System.Web.UI.WebControls.TextBox txtseq1;
		protected System.Web.UI.WebControls.TextBox txtSale2;
		protected System.Web.UI.WebControls.TextBox txtSale1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtStuff1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first load only the sales order inputs are visible;
			// RadioButtonList1_SelectedIndexChanged switches between the two groups afterwards.
			if (!IsPostBack)
			{
				Label5.Visible = false; //物料编号
				Label6.Visible = false;
				this.txtStuff1.Visible=false;
				this.txtStuff2.Visible=false;  	
		
			}

			// A double-click request carries db=true and the field name in txtdb. The form action
			// is rewritten first so the next submit does not repeat this branch. The picker is
			// then opened, and the load ends without the Session checks below.
			if (Request.QueryString["db"]=="true")
			{
				JSUtil.ExecuteBlock(this, "window.document.lockplan_choose.action=\"lockplan_choose.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this, "window.document.lockplan_choose.action=\"lockplan_choose.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);
				return;
			}
			// A blur request carries bl=true and the field name in txtbl; the typed value is
			// validated and the load stops here.
			if (Request.QueryString["bl"]=="true")
			{
				JSUtil.ExecuteBlock(this, "window.document.lockplan_choose.action=\"lockplan_choose.aspx?bl=false\";");
				OnBlur(Request.QueryString["txtbl"]);
				return;
			}
			// Session["BomID"] holds a material number chosen in the picker, and
			// ViewState["Stuff"] (1 or 2, set by OnDBClick) says which box asked for it. The key
			// is removed afterwards so a later load does not paste it again.
			if (Session["BomID"]!=null)
			{
				if ((int)this.ViewState["Stuff"] == 1 || (int)this.ViewState["Stuff"] == 2 )
				{
					if ((int)this.ViewState["Stuff"] == 1)
					{
						this.txtStuff1.Text=Session["BomID"].ToString();
					}
					if ((int)this.ViewState["Stuff"] == 2)
					{
						this.txtStuff2.Text=Session["BomID"].ToString();
					}
					// When both ends are filled and the start sorts after the end, the box just
					// filled is cleared. Example: start M200 with end chosen as M100 gives Compare
					// > 0, so txtStuff2 is cleared.
					if (this.txtStuff1.Text.Trim()!="" &&  this.txtStuff2.Text.Trim()!=""  && string.Compare(txtStuff1.Text.ToString().Trim(),txtStuff2.Text.ToString().Trim()) > 0 )
					{
						if ((int)this.ViewState["Stuff"] == 1)
						{
							this.txtStuff1.Text="";
							JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
						}
						if ((int)this.ViewState["Stuff"] == 2)
						{
							this.txtStuff2.Text="";
							JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
						}
					}
				}
				Session.Remove("BomID");
				
			}
			else
			{
				// Session["ArrSale"] holds the picked order number at index 0 and its line number
				// at index 1; ViewState["Sale"] selects the start (1) or end (2) pair.
				if (Session["ArrSale"]!=null)
				{
					if ((int)this.ViewState["Sale"] == 1)
					{
						this.txtSale1.Text= ((string[])Session["ArrSale"])[0];
						this.txtseq1.Text=((string[])Session["ArrSale"])[1];
					}
					if ((int)this.ViewState["Sale"] == 2)
					{
						this.txtSale2.Text= ((string[])Session["ArrSale"])[0];
						this.txtseq2.Text=((string[])Session["ArrSale"])[1];
					}
					// Only the order numbers are compared here, not the line numbers; the pair
					// just filled is cleared when the two are out of order.
					if (this.txtSale1.Text.Trim()!="" &&  this.txtSale2.Text.Trim()!="")
					{
						if (string.Compare(txtSale1.Text.ToString().Trim(),txtSale2.Text.ToString().Trim())>0)
						{
							if ((int)this.ViewState["Sale"] == 1)
							{
								this.txtSale1.Text="";
								this.txtseq1.Text="";
								JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！"); 
							}
							if ((int)this.ViewState["Sale"] == 2)
							{
								this.txtSale2.Text="";
								this.txtseq2.Text="";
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Opens the matching picker and remembers in ViewState which box it serves; Page_Load
		/// applies the picker's answer on a later request. Any field name other than the four boxes
		/// does nothing.
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			if (DBClick=="txtSale1" || DBClick=="txtSale2")
			{
				JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx",650,450,"lockplan_choose");
				if (DBClick=="txtSale1")
				{
					this.ViewState.Add("Sale",1);
				}
				if (DBClick=="txtSale2")
				{
					this.ViewState.Add("Sale",2);
				}
				return;
			}
			
			if (DBClick=="txtStuff1" || DBClick=="txtStuff2")
			{
				JSUtil.OpenDialog(this,"public_dialog.aspx",600,500,"lockplan_choose");
				if (DBClick=="txtStuff1")
				{
					this.ViewState.Add("Stuff",1);
				}
				if (DBClick=="txtStuff2")
				{
					this.ViewState.Add("Stuff",2);
				}
			}
		}

		/// <summary>
		/// Validates only the box named by Blur, and only when that box is not empty.
		/// </summary>
		private void OnBlur(string Blur)
		{
			
			if ((this.txtStuff1.Text!="" && Blur=="txtStuff1")  || (this.txtStuff2.Text!="" && Blur=="txtStuff2"))
			{
				if (Blur=="txtStuff1")
				{
					Judge_Stuff(this.txtStuff1.Text.Trim());
				}
				else
				{
					Judge_Stuff(this.txtStuff2.Text.Trim());
				}
			}
			
		
			if ((this.txtSale1.Text!="" && Blur=="txtSale1") || (this.txtSale2.Text!="" && Blur=="txtSale2"))
			{
				
              if (Blur=="txtSale1")
			  {
				  Judge_Sale(this.txtSale1.Text.Trim());
			  }
			  else
			  {
			 	 Judge_Sale(this.txtSale2.Text.Trim());
			  }
			}
		}

		/// <summary>
		/// Looks up the order number among plan rows with 修改计划量 above '0' and 类型 0 or 2 that join
		/// to a matching sales order line. The txtbl query value, not the argument, decides which
		/// boxes are updated.
		/// </summary>
		private void Judge_Sale(string sale)
		{
		 
			SqlDataReader dr;
			SqlCommand cmd=new SqlCommand();
          	cmd.Connection=sqlConnection1;
			this.sqlConnection1.Open();
			
			cmd.CommandText="SELECT 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号 FROM 计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号 and  计划管理_供需主表.预测单号=@sale";
			cmd.Parameters.AddWithValue("@sale",sale);
			dr=cmd.ExecuteReader();
			// When nothing matches, the order and line boxes of the blurred pair are cleared, the
			// reader and connection are closed, and the method returns early.
			if (!dr.Read())
			{
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");
				if (Request.QueryString["txtbl"] == "txtSale1")
				{
					this.txtseq1.Text="";
					this.txtSale1.Text="";
				}
				if (Request.QueryString["txtbl"] == "txtSale2")
				{
					this.txtseq2.Text="";
					this.txtSale2.Text="";						
				}
				dr.Close();
				sqlConnection1.Close();
				return;
			}
			else
			{
				// On a match the line number comes from column 1 of the first row read; any
				// further rows for the same order are ignored.
				if (Request.QueryString["txtbl"] == "txtSale1")
				{
					this.txtseq1.Text=dr[1].ToString();
				}
				if (Request.QueryString["txtbl"] == "txtSale2")
				{
					this.txtseq2.Text=dr[1].ToString();						
				}
			}
			dr.Close();
			sqlConnection1.Close();

		

			
			// The range checks run after the connection is closed. A start or end pair that is out
			// of order is cleared, as in Page_Load.
			if (this.txtSale1.Text.Trim()!="" &&  this.txtSale2.Text.Trim()!="")
			{
				
				if (string.Compare(txtSale1.Text.ToString().Trim(),txtSale2.Text.ToString().Trim())>0)
				{
					if (Request.QueryString["txtbl"] == "txtSale1")
					{
						this.txtSale1.Text="";
						this.txtseq1.Text="";
						JSUtil.Alert(this,"起始销售订单单号应小于结束物料编号！"); 
					}
					if (Request.QueryString["txtbl"] == "txtSale2")
					{
						this.txtSale2.Text="";
						this.txtseq2.Text="";
					    JSUtil.Alert(this,"结束销售订单单号应大于起始物料编号！");					
					}
				}

				if (this.txtSale1.Text.Trim()==this.txtSale2.Text.Trim() &&  this.txtseq1.Text.Trim()!=this.txtseq2.Text.Trim())
				{
					
					JSUtil.Alert(this,"起始销售订单单号的行号应等于结束销售订单单号！"); 
					if (Request.QueryString["txtbl"] == "txtSale1")
					{
						this.txtSale1.Text="";
					}
					if (Request.QueryString["txtbl"] == "txtSale2")
					{
					
						this.txtSale2.Text="";					
					}
				}
			}	
			
		}


		/// <summary>
		/// Accepts the material number only if a row in both material tables passes the query's
		/// filters; otherwise the blurred box is cleared. After that, the same start-not-after-end
		/// check as in Page_Load is applied.
		/// </summary>
		private void Judge_Stuff(string stuff)
		{
			SqlDataReader dr;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			this.sqlConnection1.Open();
			cmd.CommandText="select 物料档案_基本档案.物料编号 from  物料档案_基本档案,物料档案_控制档案  where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and  购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4 and 物料档案_基本档案.物料编号=@stuff";
			cmd.Parameters.AddWithValue("@stuff",stuff);
			dr=cmd.ExecuteReader();
			if (!dr.Read())
			{
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
				if (Request.QueryString["txtbl"] == "txtStuff1")
				{
					
					this.txtStuff1.Text="";
				}
				if (Request.QueryString["txtbl"] == "txtStuff2")
				{
				
					this.txtStuff2.Text="";						
				}
				dr.Close();
				sqlConnection1.Close();
				return;
			}
			dr.Close();
			sqlConnection1.Close();



			if (this.txtStuff1.Text.Trim()!="" &&  this.txtStuff2.Text.Trim()!="")
			{
				
				if (string.Compare(txtStuff1.Text.ToString().Trim(),txtStuff2.Text.ToString().Trim())>0)
				{
					if (Request.QueryString["txtbl"] == "txtStuff1")
					{
						this.txtStuff1.Text="";
						JSUtil.Alert(this,"起始物料编号应小于结束物料编号！"); 
					}
					if (Request.QueryString["txtbl"] == "txtStuff2")
					{
						this.txtStuff2.Text="";
						JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");					
					}
				}

			}	
		}



		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(). Exit removes Session["Event"]
		/// and closes the parent window.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
		   if (sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			// Confirm validates the inputs of the current mode and stores them in
			// Session["arrPara"]; an alert followed by return leaves the dialog open.
			if(sender.ToString() =="ToolbarButton - btnYes")
			{
				if (this.RadioButtonList1.SelectedItem.Text=="按照—销售订单单号")
				{
					// The end order and end line are required. The start may be left empty, in
					// which case the list page applies only the upper bound, but a start order
					// needs its line number.
					if (this.txtSale2.Text.Trim()=="" || this.txtseq2.Text.Trim()=="")
					{
						JSUtil.Alert(this,"结束销售订单单号和行号不能为空！");
						return;
					}
					if (this.txtSale1.Text.Trim()!="" && this.txtseq1.Text.Trim()=="")
					{
						JSUtil.Alert(this,"开始销售订单单号和行号不能为空！");
						return;
					}
					// This is the layout that lockplan_left reads: start order, start line, end
					// order, end line.
					string[] arr=new string[4];
					arr[0]=this.txtSale1.Text.Trim();
					arr[1]=this.txtseq1.Text.Trim();
					arr[2]=this.txtSale2.Text.Trim();
					arr[3]=this.txtseq2.Text.Trim();
					Session.Add("arrPara",arr);
				}
				if (this.RadioButtonList1.SelectedItem.Text=="按照—物料编号")
				{
					if (this.txtStuff2.Text.Trim()=="")
					{
						JSUtil.Alert(this,"结束物料编号不能为空！");
						return;
					}
					// This is the layout that lockplan_leftstuffclassify reads: start material,
					// then end material; an empty start means no lower bound there.
					string[] arrstuff=new string[2];
					arrstuff[0]=this.txtStuff1.Text.Trim();
					arrstuff[1]=this.txtStuff2.Text.Trim();
					Session.Add("arrPara",arrstuff);
				}
				// Both modes write the same arrPara key, and ChoosedItem records which mode the
				// array belongs to. The returnValue tells the opener to submit its form.
				Session.Add("ChoosedItem",this.RadioButtonList1.SelectedItem.Text.Trim());
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

        /// <summary>
        /// Switches which input group is visible and clears the newly shown boxes, so earlier
        /// values are not carried into the range.
        /// </summary>
        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.RadioButtonList1.SelectedItem.Text == "按照—销售订单单号")
			{
				Label1.Visible = true; //销售订单 
				Label3.Visible = true;
				Label2.Visible = true;
				Label4.Visible = true;
				Label5.Visible = false; //物料编号
				Label6.Visible = false;
				
				this.txtSale1.Visible=true;
				this.txtSale2.Visible=true;
				this.txtSale1.Text="";
				this.txtSale2.Text="";
				this.txtseq1.Visible=true;
				this.txtseq2.Visible=true;
				this.txtseq1.Text="";
				this.txtseq2.Text="";
			
				this.txtStuff1.Visible=false;
				this.txtStuff2.Visible=false;	
			}
			if (this.RadioButtonList1.SelectedItem.Text == "按照—物料编号")
			{
				Label1.Visible = false; //销售订单 
				Label3.Visible = false;
				Label2.Visible = false;
				Label4.Visible = false;
				Label5.Visible = true; //物料编号
				Label6.Visible = true;
				
				this.txtSale1.Visible=false;
				this.txtSale2.Visible=false;
				this.txtseq1.Visible=false;
				this.txtseq2.Visible=false;
				this.txtStuff1.Visible=true;
				this.txtStuff2.Visible=true;
				this.txtStuff1.Text="";
				this.txtStuff2.Text="";		
       
			}
		}

	}
}
