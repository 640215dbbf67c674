/*
 * Adds a payment-term row to 基础信息_付款条件, optionally prefilled as a copy of the selected row. On
 * first load with a selection in session, Init_txt fills the boxes from that row and appends "复制"
 * to its ID. Save inserts the row, flags ShowAll and closes with returnValue "SubmitForm". Next
 * inserts and keeps the form open with a new suffixed ID. AddPosition rejects an existing ID, sets
 * blank discount boxes to "0", inserts, then reads the new row's 自动编号 for the operation log.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.FinanceInfo
{
	public class payment_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label lable4;
		protected System.Web.UI.WebControls.Label lable2;
		protected System.Web.UI.WebControls.Label lable1;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtYhDay3;
		protected System.Web.UI.WebControls.TextBox txtYhDay2;
		protected System.Web.UI.WebControls.TextBox txtYhDay1;
		protected System.Web.UI.WebControls.TextBox txtDay;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtYhDay4;
		protected System.Web.UI.WebControls.TextBox txtRate1;
		protected System.Web.UI.WebControls.TextBox txtRate2;
		protected System.Web.UI.WebControls.TextBox txtRate3;
		protected System.Web.UI.WebControls.TextBox txtRate4;

		/// <summary>
		/// Opened and closed inside each of Init_txt and AddPosition.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{

				// Without a selection, the form opens blank.
				if(Session["DataGridSelection"]!=null)
				{
					Init_txt();
				}
			}			

			
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		protected void Init_txt()
		{
			
			SqlCommand sqlComm = new SqlCommand();
			sqlComm.Connection = sqlConnection1;
			// Only the first selected key is used.
			txtID.Text=((string[])Session["DataGridSelection"])[0];

			sqlComm.CommandText="select 付款条件编号,  付款条件名称,  信用天数, 优惠天数1, 优惠率1, 优惠天数2, 优惠率2, 优惠天数3, 优惠率3, 优惠天数4, 优惠率4 from 基础信息_付款条件 where 付款条件编号 =@ID";
			sqlComm.Parameters.Add(new SqlParameter("@ID", txtID.Text));

			sqlConnection1.Open();

			SqlDataReader dr;

			// A missing row or a query error alerts 1508 and leaves only the ID box filled.
			try
			{
				dr=sqlComm.ExecuteReader();
				if(!dr.Read())
				{
					dr.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1508));
					return;
				}
			}
			catch
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1508));
				sqlConnection1.Close();
				return;
			}

			// The suffix keeps the copy from failing the duplicate check. For example, "P01"
			// becomes "P01复制".
			txtID.Text=txtID.Text+"复制";
			// Ordinals follow the SELECT list: 1 is the name, 2 is credit days, and 3 to 10 are
			// the day/rate pairs.
			txtName.Text=dr.GetValue(1).ToString();
			txtDay.Text=dr.GetValue(2).ToString();
			txtYhDay1.Text=dr.GetValue(3).ToString();
			txtRate1.Text=dr.GetValue(4).ToString();
			txtYhDay2.Text=dr.GetValue(5).ToString();
			txtRate2.Text=dr.GetValue(6).ToString();
			txtYhDay3.Text=dr.GetValue(7).ToString();
			txtRate3.Text=dr.GetValue(8).ToString();
			txtYhDay4.Text=dr.GetValue(9).ToString();
			txtRate4.Text=dr.GetValue(10).ToString();	
			dr.Close();
			sqlConnection1.Close();
		}	

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

				
			// Exit is handled before validation, so the dialog can close with empty fields.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			// Any other button needs both the ID and credit days filled.
			if(  txtID.Text=="" || txtDay.Text=="")
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(AddPosition()==-1)
				{
					return ;
				}

				else
				{
					Session.Add("Event", "ShowAll");
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
					return ;
				}
			}
			if(sender.ToString()=="ToolbarButton - btnNext")
			{
				if(AddPosition()==-1)
				{
					return ;
				}
				// After a successful insert, the suffix is added again ("P01" becomes "P01复制",
				// then "P01复制复制"), so pressing Next again does not hit the duplicate check. The
				// other boxes keep their values.
				txtID.Text=txtID.Text+"复制";
			}
		}

		/// <summary>
		/// Returns -1 after alerting on a duplicate ID or a failed insert, and 0 on success.
		/// </summary>
		private int AddPosition()
		{
			SqlCommand sqlComm = new SqlCommand();
			sqlComm.Connection=sqlConnection1;
			
			sqlComm.CommandText="select 付款条件编号 from 基础信息_付款条件 where 付款条件编号=@ID";
			sqlComm.Parameters.Add(new SqlParameter("@ID", txtID.Text));
					
			sqlConnection1.Open();

			SqlDataReader dr=sqlComm.ExecuteReader();

			// An existing ID stops the insert with alert 1527.
			if(dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1527));
				dr.Close();
				sqlConnection1.Close();
				return -1;
			}

			dr.Close();

			// Blank discount days and rates become "0" in the boxes themselves, so the user sees
			// the zeros too. Credit days are left out here because the click handler already
			// requires them.
			TboxSpace(txtYhDay1);
			TboxSpace(txtRate1);
			TboxSpace(txtYhDay2);
			TboxSpace(txtRate2);
			TboxSpace(txtYhDay3);
			TboxSpace(txtRate3);
			TboxSpace(txtYhDay4);
			TboxSpace(txtRate4);

			sqlComm.CommandText="insert into 基础信息_付款条件(付款条件编号, 付款条件名称, 信用天数, 优惠天数1, 优惠率1, 优惠天数2, 优惠率2, 优惠天数3, 优惠率3, 优惠天数4, 优惠率4) values (@ID,@Name,@Day,@YhDay1,@Rate1,@YhDay2,@Rate2,@YhDay3,@Rate3,@YhDay4,@Rate4)";
			sqlComm.Parameters.Clear();
			// All values are bound as strings, so any numeric conversion of days and rates happens
			// in the database.
			sqlComm.Parameters.Add(new SqlParameter("@ID", txtID.Text));
			sqlComm.Parameters.Add(new SqlParameter("@Name", txtName.Text));
			sqlComm.Parameters.Add(new SqlParameter("@Day", txtDay.Text));
			sqlComm.Parameters.Add(new SqlParameter("@YhDay1", txtYhDay1.Text));
			sqlComm.Parameters.Add(new SqlParameter("@Rate1", txtRate1.Text));
			sqlComm.Parameters.Add(new SqlParameter("@YhDay2", txtYhDay2.Text));
			sqlComm.Parameters.Add(new SqlParameter("@Rate2", txtRate2.Text));
			sqlComm.Parameters.Add(new SqlParameter("@YhDay3", txtYhDay3.Text));
			sqlComm.Parameters.Add(new SqlParameter("@Rate3", txtRate3.Text));
			sqlComm.Parameters.Add(new SqlParameter("@YhDay4", txtYhDay4.Text));
			sqlComm.Parameters.Add(new SqlParameter("@Rate4", txtRate4.Text));

			
			try
			{
				sqlComm.ExecuteNonQuery();
			}
			catch(Exception r)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+r.Message);
				sqlConnection1.Close();
return -1;			
			}

			//记录操作日志
			sqlComm.CommandText="select 自动编号 from 基础信息_付款条件 where 付款条件编号 = @ID" ;
			sqlComm.Parameters.Clear();
			sqlComm.Parameters.Add(new SqlParameter("@ID", txtID.Text));
		
			// The new row is found by its ID, which the check above made unique. If no row comes
			// back, no log entry is written.
			dr=sqlComm.ExecuteReader();
			if(dr.Read())
			{
				// Logged under code 33 with the row's 自动编号.
				DBUtil.WriteLog((String)Session["uid"],Request.UserHostAddress,33,dr[0].ToString(),"增加付款条件成功！");
			}
			dr.Close();

			sqlConnection1.Close();

			return 0;	
		}

		/// <summary>
		/// Treats null or whitespace-only text as empty and sets it to "0". It returns the same
		/// box, and callers ignore that return value.
		/// </summary>
		protected TextBox TboxSpace(TextBox Tbox)
		{
			if(Tbox.Text==null || Tbox.Text.ToString().Trim()=="")
			{
				Tbox.Text="0";

				return Tbox;

			}
			else
			{
				return Tbox;				

			}
		}

	}
}
