/*
 * Edits an existing payment-term row chosen in the main list. On first load, Init_txt reads the
 * row for the first key in "DataGridSelection" and fills the boxes. Save runs UpdatePosition,
 * which writes every field to the row matching txtID and logs the change with that row's 自动编号. It
 * then flags ShowAll and closes with returnValue "SubmitForm". Exit closes the same way without
 * saving.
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
	public class payment_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtYhDay2;
		protected System.Web.UI.WebControls.TextBox txtYhDay1;
		protected System.Web.UI.WebControls.TextBox txtDay;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtYhDay3;
		protected System.Web.UI.WebControls.TextBox txtYhDay4;
		protected System.Web.UI.WebControls.TextBox txtRate1;
		protected System.Web.UI.WebControls.TextBox txtRate2;
		protected System.Web.UI.WebControls.TextBox txtRate3;
		protected System.Web.UI.WebControls.TextBox txtRate4;

		/// <summary>
		/// Opened and closed inside each of Init_txt and UpdatePosition.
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
				// Runs on every first load and reads the selection straight from session.
				Init_txt();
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
			// Only the first selected key is loaded.
			txtID.Text=((string[])Session["DataGridSelection"])[0];

			sqlComm.CommandText="select 付款条件编号,  付款条件名称,  信用天数, 优惠天数1, 优惠率1, 优惠天数2, 优惠率2, 优惠天数3, 优惠率3, 优惠天数4, 优惠率4 from 基础信息_付款条件 where 付款条件编号 =@ID";
			sqlComm.Parameters.Add(new SqlParameter("@ID", txtID.Text));

			sqlConnection1.Open();

			SqlDataReader dr;

			// A missing row or a query error alerts 1508 and leaves every box except the ID empty.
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
				return;
			}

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
		
		/// <summary>
		/// Returns -1 after alerting on a failed update, and 0 otherwise. Unlike AddPosition, blank
		/// discount boxes are sent as empty strings.
		/// </summary>
		private int UpdatePosition()
		{
			SqlCommand sqlComm = new SqlCommand();

			sqlConnection1.Open();
			sqlComm.Connection = sqlConnection1;
			// The WHERE clause uses the ID currently in the box, so 付款条件编号 is set to its own
			// value. If no row has that ID, zero rows change without an error, and the log lookup
			// below finds nothing.
			sqlComm.CommandText="update 基础信息_付款条件 set 付款条件编号=@ID, 付款条件名称 = @Name, 信用天数 = @Day, 优惠天数1 = @YhDay1, 优惠率1 = @Rate1, 优惠天数2 = @YhDay2, 优惠率2 = @Rate2, 优惠天数3 = @YhDay3, 优惠率3 = @Rate3, 优惠天数4 = @YhDay4, 优惠率4 = @Rate4 where 付款条件编号=@ID";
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
			sqlComm.CommandText="select 自动编号 from 基础信息_付款条件 where 付款条件编号=@ID" ;
			sqlComm.Parameters.Clear();
			sqlComm.Parameters.Add(new SqlParameter("@ID", txtID.Text));
		
			SqlDataReader dr=sqlComm.ExecuteReader();
			if(dr.Read())
			{
				// Logged under code 33, the same code the add frame uses.
				DBUtil.WriteLog((String)Session["uid"],Request.UserHostAddress,33,dr[0].ToString(),"更改付款条件信息成功！");
			}
			dr.Close();

			sqlConnection1.Close();

			return 0;
		
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit is checked before validation, so the dialog can close with incomplete data.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			// Only credit days are required here; the ID box is not checked.
			if(txtDay.Text=="")
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
				return;			
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(UpdatePosition()==-1)
				{
					return;
				}				
							
				// ShowAll makes the main list reload every row once the dialog returns
				// "SubmitForm".
				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

	}
}
