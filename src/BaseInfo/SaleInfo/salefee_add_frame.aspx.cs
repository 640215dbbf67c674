/*
 * Adds one fee item row to the sales-order fee table. Page_Load sends users without a uid session
 * value to the login page. On first load with Session["Copy"] set, it prefills the form from the
 * row whose ID is in Session["DataGridSelection"], appending "复制1" to each value. The toolbar
 * handler validates the ID and name, then calls AddPosition, which rejects a duplicate ID, inserts
 * the row and logs it under the new row's auto number. Save sets Session["Event"] to "ShowAll" and
 * closes the window; Next keeps it open with the saved values, suffixed, as the starting point.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// add_frame 的摘要说明。
	/// </summary>
	/// 
	public class salefee_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFeeItemID;
		protected System.Web.UI.WebControls.TextBox txtFeeItemName;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;

		/// <summary>
		/// Only used to fetch the message text shown when the ID already exists.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		/// <summary>
		/// Set by AddPosition only after a successful insert, and read by the btnNext branch in the
		/// same postback. These are per-request fields, so they start null on every request.
		/// </summary>
		protected string strFeeItemID = null;
		protected string strFeeItemName = null;
		protected string strRemark = null;
		private int AddPosition()
		{
			SqlCommand cmd;
			cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText ="select 费用项目编号  from  销售订单_销售费用  where  费用项目编号=@FeeItemID";
			cmd.Parameters.Add("@FeeItemID", SqlDbType.NVarChar).Value = txtFeeItemID.Text.Trim();
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			// Any existing row with the trimmed ID counts as a duplicate, and nothing is inserted.
			if(dreader.Read())
			{
				JSUtil.Alert(this, hexiedb.Info(1128));
				dreader.Close();
				sqlConnection1.Close();
				return -1;
			}

			// The reader must be closed before the same connection can run the insert.
			dreader.Close();

			//插入

			cmd.CommandText="insert into 销售订单_销售费用(费用项目编号,费用项目名称,备注) " + 
				"values (@FeeItemID,@FeeItemName,@Remark)";
			cmd.Parameters.Add("@FeeItemName", SqlDbType.NVarChar).Value = txtFeeItemName.Text.Trim();
			// Unlike the ID and name, the remark is stored without trimming.
			cmd.Parameters.Add("@Remark", SqlDbType.NVarChar).Value = txtRemark.Text;
			
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception exc)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exc.Message);
				sqlConnection1.Close();
				return -1;
			}

			//添加拷贝需要的内容
			
			strFeeItemID = txtFeeItemID.Text.ToString();
			strFeeItemName = txtFeeItemName.Text.ToString();
			strRemark = txtRemark.Text.ToString();

			// Reads back the auto number of the row just inserted so the log entry points at it.
			// If no row comes back, nothing is logged, but 0 is still returned.
			cmd.CommandText = "select 自动编号 from 销售订单_销售费用 where 费用项目编号=@FeeItemID";
			dreader = cmd.ExecuteReader();
			if(dreader.Read())
			{
				DBUtil.WriteLog( 
					Session["uid"].ToString(), 
					Request.UserHostAddress,
					35,
					dreader[0].ToString(),
					"增加费用项目成功！");

			}
			dreader.Close();
			sqlConnection1.Close();

			return 0;
		}
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if ( ! IsPostBack )
			{
				if (Session["Copy"] != null)
				{
					SqlCommand cmd;
					cmd=new SqlCommand();
					cmd.Connection=sqlConnection1;
					sqlConnection1.Open();
					// DataGridSelection is filled by the main grid's selection handler with the
					// selected key values.
					txtFeeItemID.Text = Session["DataGridSelection"].ToString();
					cmd.CommandText = "select 费用项目名称,备注   from  销售订单_销售费用   where 费用项目编号=@FeeItemID";
					cmd.Parameters.Add("@FeeItemID", SqlDbType.NVarChar).Value = txtFeeItemID.Text.Trim();
					SqlDataReader dreader = cmd.ExecuteReader();
					if (dreader.Read())
					{
						txtFeeItemName.Text = dreader[0].ToString() +"复制1";
						txtRemark.Text = dreader[1].ToString()+"复制1";
					}
					// The ID gets the suffix whether or not a matching row was found.
					txtFeeItemID.Text = txtFeeItemID.Text + "复制1";
					dreader.Close();
					sqlConnection1.Close();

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text their ToString returns, so renaming a toolbar
			// button changes which branch runs.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event", "ShowAll");
				JSUtil.CloseWindow(this);
			}
			else
			{
				if (txtFeeItemID.Text.Trim() == "")
				{
					JSUtil.Alert(this, "费用项目编号不能为空！");
					return;
				}
				string strTemp = txtFeeItemID.Text.ToString();
				strTemp = strTemp.Trim();
				// The trimmed ID may contain only ASCII letters and digits. For example, "A12"
				// passes, while "A-12" or an ID with a full-width digit is rejected.
				for (int i = 0;i < strTemp.Length;i++)
			    {
					if (!((strTemp[i] >= 'a' && strTemp[i] <= 'z') || (strTemp[i] >= '0' && strTemp[i] <= '9') || (strTemp[i] >= 'A' && strTemp[i] <= 'Z')))
					{
						JSUtil.Alert(this, "费用项目编号有误，请重新输入！");
						return;
					}
				}
				if (txtFeeItemName.Text.Trim() == "")
				{
					JSUtil.Alert(this, "费用项目名称不能为空！");
					return;
				}
				if (sender.ToString() == "ToolbarButton - btnSave")
				{
					// A -1 result means AddPosition has already shown an alert, so the window
					// stays open.
					if (this.AddPosition() == -1)
						return;
					Session.Add("Event", "ShowAll");
					JSUtil.CloseWindow(this);
				}
				else if(sender.ToString() == "ToolbarButton - btnNext")
				{
					if (this.AddPosition() == -1)
						return;
					// For example, saving "F1" leaves "F1复制1" in the ID box, which the ASCII check
					// rejects until the user edits it.
					txtFeeItemID.Text = strFeeItemID + "复制1";
					txtFeeItemName.Text = strFeeItemName + "复制1";
					txtRemark.Text = strRemark + "复制1";
				}
			}
			
		}


	}
}
