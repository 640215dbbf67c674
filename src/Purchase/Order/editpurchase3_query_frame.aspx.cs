/*
 * Lets the user enter a range of two sales order numbers in a dialog frame and hands that range
 * back to its opener. Client handlers are added to the text boxes at Init. On a postback, myEvent
 * first copies a value picked in a selection window from Session into the text box named by the
 * clickedid query string. The OK button then requires the upper number, asks the
 * CG_editpurchase2_query stored procedure whether the range has rows, stores both trimmed numbers
 * in Session as myQueryCondition1 and myQueryCondition2, sets the dialog's returnValue and closes
 * it; Cancel only closes.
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

namespace brametra.Purchase.Order
{
	/// <summary>
	/// editpurchase3_query_frame 的摘要描述。
	/// </summary>
	public class editpurchase3_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;

		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; HaveData opens and closes it
		/// around its single query.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void myStatement()
		{
			txtSalesOrderNum1.Attributes.Add("OnDblClick","SelectSalesOrder()");
			txtSalesOrderNum2.Attributes.Add("OnDblClick","SelectSalesOrder()");

			txtSalesOrderNum1.Attributes.Add("onfocus","myfocus()");
			txtSalesOrderNum2.Attributes.Add("onfocus","myfocus()");
		}

		private void myEvent()
		{
			// Both keys must be present, but only the order number is copied into the box. The row
			// value is just cleared with it, so a picked value is applied once.
			if(Session["mySelectedSellOrder"]!=null && Session["mySelectedSellOrder_row"]!=null)
			{
				((TextBox)FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedSellOrder"].ToString().Trim();
				Session["mySelectedSellOrder"]=null;
				Session["mySelectedSellOrder_row"]=null;
			}
		}

		private bool HaveData() 
		{
			bool blnRtn=false;
			SqlDataReader objResult;
			SqlCommand objCommand = new SqlCommand("CG_editpurchase2_query",sqlConnection1);
			objCommand.CommandType = CommandType.StoredProcedure;
			objCommand.CommandTimeout=360;

			objCommand.Parameters.Add("@num1",SqlDbType.NVarChar,9);
			// An empty box is sent as "0", so a blank lower bound with an upper bound of 100
			// queries the range "0" to "100".
			if(txtSalesOrderNum1.Text.ToString().Equals(""))
			{
				objCommand.Parameters["@num1"].Value="0";
			}
			else
			{
				objCommand.Parameters["@num1"].Value=txtSalesOrderNum1.Text.ToString();
			}
			
			objCommand.Parameters.Add("@num2",SqlDbType.NVarChar,9);
			if(txtSalesOrderNum2.Text.ToString().Equals(""))
			{
				objCommand.Parameters["@num2"].Value="0";
			}
			else
			{
				objCommand.Parameters["@num2"].Value=txtSalesOrderNum2.Text.ToString();
			}
	
			objCommand.Connection.Open();
			objResult = objCommand.ExecuteReader();
			// Only whether a first row exists matters; no column of the result is read.
			if (objResult.Read()) 
			{
				blnRtn=true;
			}	
		
			objResult.Close();
			objCommand.Connection.Close();
		
			return blnRtn;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
           // 在此处放置初始化页的用户代码
           if(!IsPostBack)
           {
               // On a postback myEvent runs before the button handlers, so a picked order number
               // is already in its box when Button1_Click reads it.
               return ;
           }


			myEvent();
		}



	#region Web Form 设计器生成的代码
	override protected void OnInit(EventArgs e)
	{
		//
		// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
		//
		InitializeComponent();
		base.OnInit(e);
	}
		
	private void InitializeComponent()
	{    
		this.Button1.Click += new System.EventHandler(this.Button1_Click);
		this.Button2.Click += new System.EventHandler(this.Button2_Click);
		this.Load += new System.EventHandler(this.Page_Load);
		this.Init += new System.EventHandler(this.editpurchase3_query_frame_Init);

	}


		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			string MyScript;
			if (txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
			{
				MyScript = "<script language=javascript>";
				MyScript += "alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
				MyScript += "</script>";
				RegisterStartupScript("txtSalesOrderNum2" + System.DateTime.Now.ToString(),MyScript);
				return;
			}
			
			if(HaveData().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
	
			Session.Add("myQueryCondition1",txtSalesOrderNum1.Text.ToString().Trim());
			Session.Add("myQueryCondition2",txtSalesOrderNum2.Text.ToString().Trim());
		
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this); 
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this); 
		}

		private void editpurchase3_query_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
