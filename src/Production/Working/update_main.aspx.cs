/*
 * Runs a range update over production orders through the stored procedure pr_sfc60300. The range
 * starts at txtProduction1 with row TextBox3 and ends at txtProduction2 with row TextBox4.
 * Double-clicking a field opens the picker and records in ViewState which field asked; the
 * picker's session ProductionID and RowID then fill that field's pair. Blur checks an order
 * against 生产控制_已审订单 and checks that the start is not after the end. A session Event of Yes runs
 * the procedure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Working
{
	public class update_main : System.Web.UI.Page
	{
	
		/// <summary>
		/// Shared by Yes and Judge_Productionid, each of which opens and closes it within the call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlconnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		
		
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;

		protected System.Web.UI.WebControls.TextBox txtProduction2;
		protected System.Web.UI.WebControls.TextBox txtProduction1;

		private void Page_Load(object sender, System.EventArgs e)
		{				
			// Set on every request, so Code is present, with the value "1", whenever the Yes case
			// reads it.
			Session.Add("Code","1");

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}		

			// This branch does not return, so the checks below still run on the same request.
			if(Request.QueryString["db"]=="true")
			{		
				JSUtil.ExecuteBlock(this,"window.document.update_main.action='update_main.aspx?bl=false';");
				JSUtil.ExecuteBlock(this,"window.document.update_main.action='update_main.aspx?db=false';");	
				OnDbclick(Request.QueryString["txtdb"]);
				}
			if(Request.QueryString["bl"]=="true")
			{	
				JSUtil.ExecuteBlock(this,"window.document.update_main.action='update_main.aspx?bl=false';");	
				// Shows the name of the field that lost focus before that field is checked.
				JSUtil.Alert(this,String.Format("{0}",Request.QueryString["txtbl"]));				
				OnBlur(Request.QueryString["txtbl"]);
				return;
			}
			// ViewState Production, 1 or 2, was stored when the picker was opened and selects the
			// start or end pair that receives the picked order and row.
			if(Session["ProductionID"]!=null)
			{
				if((int)this.ViewState["Production"]==1 || (int)this.ViewState["Production"]==2 )
				{
					if((int)this.ViewState["Production"]==1)
					{ 		
						txtProduction1.Text=Session["ProductionID"].ToString();
						TextBox3.Text=Session["RowID"].ToString();
					}	

					if((int)this.ViewState["Production"]==2)
					{ 		
						txtProduction2.Text=Session["ProductionID"].ToString();							
						TextBox4.Text=Session["RowID"].ToString();
					}	
				}
							
				// Removed so the pick is applied only once.
				Session.Remove("ProductionID");	
				Session.Remove("RowID");	
				return;
			}
			
			if(Session["Event"]!=null)
			{	
					switch(Session["Event"].ToString().Trim())
				{
					case "Yes":
					{		
						// End order and end row are required; an empty start row becomes 0, so the
						// range begins at row 0 of the start order.
						if((txtProduction2.Text.Trim() !="")&&TextBox4.Text.Trim()!=""&&Session["Code"]!=null)							
{							
							if(TextBox3.Text=="")
							{ 		
								TextBox3.Text="0";
							 
							}	
							// Both row fields must hold whole numbers in Int16 range because
							// Convert.ToInt16 parses them; Code "1" becomes the char '1' for
							// @v_code.
							if(Yes(Convert.ToChar(Session["Code"].ToString()),txtProduction1.Text.ToString(),Convert.ToInt16(TextBox3.Text),txtProduction2.Text.ToString(),Convert.ToInt16(TextBox4.Text),System.DateTime.Now.ToString(),Session["uid"].ToString()))
							{	
								JSUtil.Alert(this,"成功完成！");		
								// Code is removed after success, but the next request sets it
								// again at the top of Page_Load.
								Session.Remove("Code");
							}		
							else
							{
								JSUtil.Alert(this,"无相关数据处理！");
							}
						}
						else
						{
							JSUtil.Alert(this,"请您正确输入处理条件！");
						}

						Session.Remove("Event");
						break;
					}
					default:																				
				
						break;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// If the procedure throws, closes the connection, alerts the error text and returns false;
		/// otherwise returns true. It reports no row count.
		/// </summary>
		private bool Yes(char code,string startdocno,int startdocseq,string enddocno,int enddocseq,string modifydate,string modifyuser)
		{
		
			SqlCommand mycommand=new SqlCommand();
				mycommand.CommandType=CommandType.StoredProcedure;
				mycommand.Connection=sqlconnection1;
				mycommand.Parameters.Add("@v_code",System.Data.SqlDbType.Char,1);
				// Order numbers are sent as Char(9) and the user id as Char(10).
				mycommand.Parameters.Add("@v_startdocno",System.Data.SqlDbType.Char,9);
				mycommand.Parameters.Add("@v_startdocseq",System.Data.SqlDbType.SmallInt);
				mycommand.Parameters.Add("@v_enddocno",System.Data.SqlDbType.Char,9);
				mycommand.Parameters.Add("@v_enddocseq",System.Data.SqlDbType.SmallInt);
				mycommand.Parameters.Add("@v_modifydate",System.Data.SqlDbType.DateTime);
				mycommand.Parameters.Add("@v_modifyuser",System.Data.SqlDbType.Char,10);
			
				mycommand.Parameters["@v_code"].Value=code;
				mycommand.Parameters["@v_startdocno"].Value=startdocno;
				mycommand.Parameters["@v_startdocseq"].Value=startdocseq;
				mycommand.Parameters["@v_enddocno"].Value=enddocno;
				mycommand.Parameters["@v_enddocseq"].Value=enddocseq;
				mycommand.Parameters["@v_modifydate"].Value=modifydate;
				mycommand.Parameters["@v_modifyuser"].Value=modifyuser;
			
				mycommand.CommandText="pr_sfc60300";

				sqlconnection1.Open();
				
				try
				{
					mycommand.ExecuteNonQuery();
				}
				catch(Exception exp)
				{
					sqlconnection1.Close();
					JSUtil.Alert(this,"操作失败！出错原因为："+exp.Message.ToString());
					return false;
				}
				sqlconnection1.Close(); 
				return true;
		}

		private void OnDbclick(string Dbclick)
		{
				if(Dbclick=="txtProduction1"||Dbclick=="txtProduction2")
				{
					// ViewState keeps which field asked across the postback that follows the pick.
					JSUtil.OpenDialog(this,"update_selectproducenum_dialog.aspx",550,400,"update_main");	
					if(Dbclick=="txtProduction1")
						this.ViewState.Add("Production",1);
					if(Dbclick=="txtProduction2")
						this.ViewState.Add("Production",2);
			}		
		}
		
		private void OnBlur(string Blur)
		{
				// Nothing is checked while the named field is empty.
				if((txtProduction1.Text!="" && Blur=="txtProduction1")||((txtProduction2.Text!="" && Blur=="txtProduction2")))
			{
				if(Blur=="txtProduction1")
					Judge_Productionid(txtProduction1.Text.Trim());
				if(Blur=="txtProduction2")
					Judge_Productionid(txtProduction2.Text.Trim());
			}
		}
		
		private void Judge_Productionid(string ProductionID)
		{
			SqlCommand mycommand=new SqlCommand();				
			mycommand.CommandText=" SELECT  DISTINCT 生产订单号   FROM   生产控制_已审订单 WHERE   (类型='M' OR  类型='C') and 生产控制_已审订单.生产订单号 =@productionid  ORDER BY 生产订单号 ASC";					
			mycommand.Parameters.Add(new SqlParameter("@productionid",ProductionID));
			mycommand.Connection=sqlconnection1;			
			sqlconnection1.Open();
			SqlDataReader mydatareader=mycommand.ExecuteReader();	
			
			if(!mydatareader.Read())
			{
				JSUtil.Alert(this,"您输入的产品号无效！");
				// The start field is cleared if its trimmed text equals the checked number; in
				// every other case txtProduction2 is cleared.
				if(txtProduction1.Text.Trim()==ProductionID)
					txtProduction1.Text="";
				else
					txtProduction2.Text="";
			}
			mydatareader.Close();
			sqlconnection1.Close();
			if(txtProduction1.Text!=""&&txtProduction2.Text!="")
			{							
				// string.Compare uses the current culture. Start "B001" against end "A001"
				// compares above zero and raises the alert, and neither field is cleared.
				if(string.Compare(txtProduction1.Text.Trim(),txtProduction2.Text.Trim())>0 )
					JSUtil.Alert(this,"生产定单号输入有误！");
			}	
		}
	}
}
