/*
 * Shows and edits one year, salesperson and product entry in the main frame. When strLeft carries
 * a ';'-joined triple from the left frame, the fields are filled and locked, with names looked up
 * for both IDs; an empty strLeft clears them. Event=Add clears and unlocks the inputs.
 * Event=AddSave validates them, rejects a duplicate and passes the triple to the below frame
 * through the session. Event=ShowAll redisplays the current values locked. IDs left in session
 * under PersonnalID and BomID are taken into their boxes once and checked as if typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// personnelproduct_main 的摘要说明。
	/// </summary>
	public class personnelproduct_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductName;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.TextBox txtSalesName;
		protected System.Web.UI.WebControls.TextBox txtSalesID;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label5;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Same login guard as the other frames: without a uid the page redirects and
				// stops.
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			if(!IsPostBack)
			{
				// On the first load every input starts locked and empty until strLeft or the Add
				// event fills it.
				DisableAll();
				SetNone();
			
			}
			// strLeft is handled on postbacks too, before EventDealWith and the session hand-offs,
			// so those later steps can still change the fields.
			if(Request.QueryString["strLeft"]!=null)
			{if(Request.QueryString["strLeft"].ToString().Trim()=="")
			 {
				JSUtil.ExecuteBlock(this,"personnelproduct_main.action=\"personnelproduct_main.aspx\"");
				SetNone();
			 }
			 else
			 {
				// The action is reset to the bare page so that strLeft is not resubmitted with the
				// next post.
				JSUtil.ExecuteBlock(this,"personnelproduct_main.action=\"personnelproduct_main.aspx\"");
				string strValue=Request.QueryString["strLeft"];
				string[] strTemp;
				char[] charSeparators = new char[] {';'};
				// A value such as A;B;C splits into three parts. ShowAll needs at least three,
				// because SetValue indexes parts 0 to 2.
				strTemp=strValue.Split(charSeparators);
				ShowAll(strTemp);

             }
			}
			
			EventDealWith();

			if( Session["PersonnalID"]!=null )
			{
				// A salesperson ID left in session is applied once. It is checked and named by
				// calling the TextChanged handler directly, then removed so later requests do not
				// apply it again.
				txtSalesID.Text=Session["PersonnalID"].ToString().Trim();
				txtSalesID_TextChanged(null,null);
				Session.Remove("PersonnalID");
			}
			if( Session["BomID"]!=null )
			{
				// The product ID under BomID is handed over the same way.
				txtProductID.Text=Session["BomID"].ToString().Trim();
				txtProductID_TextChanged(null,null);
				Session.Remove("BomID");
			}
		}
	
		private void EventDealWith()
		{
			if (Request.QueryString["Event"]!=null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						{
							JSUtil.ExecuteBlock(this,"personnelproduct_main.action=\"personnelproduct_main.aspx\"");
							// Validation stops at the first bad field. Only after InspectYear has
							// passed does int.Parse on the year run.
							if(	InspectSaveData()==false)  return;
							// A triple that already exists is rejected before anything is sent to
							// the below frame.
							if(IVUtil.InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtSalesID.Text.ToString().Trim(),txtProductID.Text.ToString().Trim())==true)
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
								return  ;
							}
							else
							{
								string[] strTemp=new string [3];
								strTemp[0]=txtYear.Text.ToString().Trim();
								strTemp[1]=txtSalesID.Text.ToString().Trim();
								strTemp[2]=txtProductID.Text.ToString().Trim();
								// The triple goes to the below frame through session key txtValue,
								// and that frame's form is submitted with Event=AddSave.
								Session.Add("txtValue",strTemp);
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnelproduct_below.action=\"personnelproduct_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnelproduct_below");
							}
						}
						break;

					case "Add":
						{
							JSUtil.ExecuteBlock(this,"personnelproduct_main.action=\"personnelproduct_main.aspx\"");
							// Add clears the boxes, unlocks the key inputs and sets the session
							// Event value to null.
							SetNone();
							EnabledAll();
							Session["Event"]=null;
						}
						break;

					case "ShowAll":
						{
							JSUtil.ExecuteBlock(this,"personnelproduct_main.action=\"personnelproduct_main.aspx\"");
							// Redisplays the values now in the boxes, locked, and refreshes both
							// names from the IDs.
							string[] strTemp=new string [3];
							strTemp[0]=txtYear.Text.ToString().Trim();
							strTemp[1]=txtSalesID.Text.ToString().Trim();
							strTemp[2]=txtProductID.Text.ToString().Trim();								
							ShowAll(strTemp);
						}
						break;
				}
			}
		}

		private void EnabledAll()
		{
			// Only the two IDs and the year become editable. The names stay silver and read-only
			// because they are filled by lookup.
			txtProductID.ReadOnly =false ;
			txtProductID.BackColor=System.Drawing .Color.White ;

			txtProductName.BackColor=System.Drawing .Color.Silver ;
			txtProductName.ReadOnly =true ;
	

			txtYear.ReadOnly =false ;
			txtYear.BackColor=System.Drawing .Color.White ;
			// The year defaults to the first four characters of today's short date string, which
			// is the year when the culture's short date begins with a four-digit year.
			txtYear.Text =System.DateTime.Today.ToShortDateString().Substring(0,4);


			txtSalesID.BackColor=System.Drawing .Color.White ;
			txtSalesID.ReadOnly =false ;

			txtSalesName.BackColor=System.Drawing .Color.Silver ;
			txtSalesName.ReadOnly =true ;
	

		}

		private void DisableAll()
		{
			// Locks every input; this is the state used to display an existing entry.
			txtProductID.ReadOnly =true ;
			txtProductID.BackColor=System.Drawing .Color.Silver ;

			txtProductName.BackColor=System.Drawing .Color.Silver ;
			txtProductName.ReadOnly =true ;

			txtYear.ReadOnly =true ;
			txtYear.BackColor=System.Drawing .Color.Silver  ;

			txtSalesID.BackColor=System.Drawing .Color.Silver ;
			txtSalesID.ReadOnly =true ;

			txtSalesName.BackColor=System.Drawing .Color.Silver ;
			txtSalesName.ReadOnly =true ;


		}

		private void SetNone()
		{
			txtProductID.Text="" ;
			txtProductName.Text="" ;
			txtSalesID.Text="" ;
			txtSalesName.Text="" ;
			txtYear.Text="" ;
		}
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		private void SetValue(string[] strTemp)
		{
			txtYear.Text=strTemp[0];
			txtSalesID.Text=strTemp[1];
			// Names are looked up from the trimmed IDs, while the ID boxes keep the values as
			// passed.
			txtSalesName.Text=GNUtil.GetSalesNameBySalesID(strTemp[1].Trim()); 
			txtProductID.Text=strTemp[2];
			txtProductName.Text=GNUtil.GetProductNameByProductID(strTemp[2].Trim()); 
		}
		/// <summary>
		/// Checks salesperson, product and year in that order. The first failure alerts, focuses
		/// and selects that field, then returns false.
		/// </summary>
		private bool InspectSaveData()
		{
			if(IVUtil.InspectSalesID(txtSalesID.Text.ToString().Trim())!=true)
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");
				return false;
			}

			if(IVUtil.InspectProductID(txtProductID.Text.ToString().Trim())!=true)
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			}
			if(IVUtil.InspectYear(txtYear.Text.ToString().Trim())!=true)
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return  false;
			}
			return true ;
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
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtProductID.TextChanged += new System.EventHandler(this.txtProductID_TextChanged);
			this.txtSalesID.TextChanged += new System.EventHandler(this.txtSalesID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.personnelproduct_main_Init);

		}
		#endregion

		private void personnelproduct_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking an ID box calls the client function dblClickSalesID or
			// dblClickProductID, and the title tells the user to double-click.
			txtSalesID.Attributes.Add( "Ondblclick","dblClickSalesID()"); 
			txtSalesID.Attributes.Add( "title","双击选择"); 

			txtProductID.Attributes.Add( "Ondblclick","dblClickProductID()"); 
			txtProductID.Attributes.Add( "title","双击选择"); 

		}

		private void txtSalesID_TextChanged(object sender, System.EventArgs e)
		{
			// Empty input only clears the name. A bad ID alerts and refocuses without touching the
			// name. A valid one fills the name and moves focus to the product box.
			if(txtSalesID.Text!="")
			{  
					if(IVUtil.InspectSalesID(txtSalesID.Text.ToString().Trim())==false)
					{
						JSUtil.Alert(this,"您输入的业务员编号有误！");
						JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select();");
						return ;
					}
					txtSalesName.Text=GNUtil.GetSalesNameBySalesID(txtSalesID.Text.ToString().Trim());
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();");
             }
			else
			{
				txtSalesName.Text="";
			}
		}

		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtProductID.Text!="")
			{  
					if(IVUtil.InspectProductID(txtProductID.Text.ToString().Trim())==false)
					{
						JSUtil.Alert(this,"您输入的产品编号有误！");
						JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
						return ;
					}
					txtProductName.Text=GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
					// After a valid product ID, focus moves to the element named Row0Column1 in
					// the below frame's document.
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnelproduct_below.document.all['Row'+'0'+'Column'+'1'].focus();");
				
			}
			else
			{
				txtProductName.Text="";
			}
		
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// Only checks the year: a bad value alerts and refocuses, but the text is left in
			// place.
			if(txtYear.Text!="")
			{  
				if(IVUtil.InspectYear(txtYear.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}

			}

		}
}
}
