/*
 * Backs a page that inserts one row into 采购进货_采购类型, either blank or prefilled as a copy of the row
 * named by Session["DataGridSelection"]. Page_Load fills ddlDispatchType with "类型编号 , 类型名称" texts
 * from 仓储库存_收发类型. The toolbar handler checks the code and name, then calls AddPosition, which maps
 * the selected text back to 类型编号, inserts the row and keeps the inserted values in fields. After a
 * failure the list is rebuilt, because AddPosition may have rewritten the selected item's text;
 * after a success the next button reuses the kept values to prefill another copy. Every method
 * opens and closes the one sqlConnection1 itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// ordertype_add_frame 的摘要说明。
	/// </summary>
	public class ordertype_add_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection per page instance, shared by Page_Load, AddPosition and the toolbar
		/// handler; each must close it on every return path, since calling Open on an already open
		/// SqlConnection throws.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.DropDownList ddlDispatchType;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.TextBox txtOrderType;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// iTemp, strOrderType and strTypeName hold what AddPosition just inserted; they are set
		/// only on success and are read only by the btnNext path in the same request.
		/// </summary>
		protected int iTemp;
		protected string strOrderType = null;
		protected string strTypeName = null;

		/// <summary>
		/// Returns 0 after inserting the row, or -1 when the code already exists or a statement
		/// fails; on -1 the user has already been alerted and the connection is closed. Besides the
		/// insert it may reset 默认值 on every row, and it overwrites the selected dropdown item's
		/// text with the bare 类型编号.
		/// </summary>
		private int AddPosition()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection	= sqlConnection1;
			sqlCommand1.CommandText = "select 采购类型 from 采购进货_采购类型 where 采购类型=@OrderType";
			sqlCommand1.Parameters.Add(new SqlParameter("@OrderType", this.txtOrderType.Text.ToString().Trim()));
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			// Any existing row with the same 采购类型 stops the add before anything is changed.
			if(sqlDataReader1.Read())
			{
				JSUtil.Alert(this,hexiedb.Info(1140));
				sqlDataReader1.Close();
				this.sqlConnection1.Close();
				return -1;
			}
			sqlDataReader1.Close();

			int iFlag;
			if(!cbxDefault.Checked)
				iFlag = 0;
			else
			{
				iFlag = 1;
				// A checked default box first sets 默认值 to 0 on every row, so after the insert with
				// 1 the new row is the only default.
				sqlCommand1.Parameters.Clear();
				sqlCommand1.CommandText = " update 采购进货_采购类型  set 默认值='"+0+"'   ";
				try
				{
					sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception e1)
				{
					JSUtil.Alert(this,"更改数据库出错，请重新再试！" + e1.Message);
					this.sqlConnection1.Close();
					return -1;
				}
			}

			// Takes the text after the first comma as the type name. For "3 , 入库" the comma is at
			// index 2, so i becomes 3, len1 is 3 and str1 is " 入库", which is trimmed to "入库"
			// below. The text must contain a comma, because otherwise i ends at Length + 1 and
			// Substring throws.
			string str = ddlDispatchType.SelectedItem.Text.ToString();
			int len1;
			string str1 = null;
			int i =0;
			for (; i < str.Length; i++)
			{
				char s = str[i];
				if (s.ToString() == ",")
					break;
			}
			i++;
			len1 = str.Length - i;
			str1 = str.Substring(i, len1);
			sqlCommand1.Parameters.Clear();
			sqlCommand1.CommandText = " select  类型编号"
				+ " from  仓储库存_收发类型 "
				+ " where 类型名称=@TypeName";
			sqlCommand1.Parameters.Add(new SqlParameter("@TypeName", str1.Trim()));
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			// The selected item's text is replaced by the found 类型编号, and the insert reads that
			// text as @DispatchType; if no row matches, the full "编号 , 名称" text is inserted
			// instead.
			if (sqlDataReader1.Read())
				ddlDispatchType.SelectedItem.Text = sqlDataReader1[0].ToString();
			sqlDataReader1.Close();

			sqlCommand1.Parameters.Clear();
			sqlCommand1.CommandText =  "insert into  采购进货_采购类型  (采购类型,类型名称,采购进货_采购类型 .收发类型,默认值) values (@OrderType,@TypeName,@DispatchType,@Default)";
			sqlCommand1.Parameters.Add(new SqlParameter("@OrderType", txtOrderType.Text.Trim()));
			sqlCommand1.Parameters.Add(new SqlParameter("@TypeName", txtTypeName.Text.Trim()));
			sqlCommand1.Parameters.Add(new SqlParameter("@DispatchType", ddlDispatchType.SelectedItem.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@Default", iFlag.ToString()));
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e1.Message);
				this.sqlConnection1.Close();
				return -1;
			} 
			// These values are kept only after a successful insert, so the btnNext handler can
			// prefill the next copy.
			strOrderType = this.txtOrderType.Text;
			strTypeName = this.txtTypeName.Text;
			iTemp = iFlag;

			sqlCommand1.Parameters.Clear();
			// 自动编号 of the new row is read back only to identify it in the log entry; the row is
			// found by the code just inserted, and the earlier check means no older row shares
			// that code.
			sqlCommand1.CommandText = "select 自动编号 from  采购进货_采购类型 where 采购类型=@OrderType";
			sqlCommand1.Parameters.Add(new SqlParameter("@OrderType", this.txtOrderType.Text.Trim()));
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{					
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress.ToString(),39,sqlDataReader1[0].ToString(),"增加采购类型成功！");
			}

			sqlDataReader1.Close();

			this.sqlConnection1.Close();
			return 0;
		}
		/// <summary>
		/// Sends users without a session uid to the login page. On first load it fills the dispatch
		/// list, and when Session["Copy"] is set it also prefills the form from the selected row,
		/// with "复制1" appended to both the code and the name.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null ||Session["uid"].ToString() == "")
			{
				// Response.Redirect with one argument ends the response, so nothing below runs for
				// a request without a login.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText = " select   类型名称,类型编号 from  仓储库存_收发类型 order by  类型编号 ";
				this.sqlConnection1.Open();
				SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
				ddlDispatchType.Items.Clear();

				while (sqlDataReader1.Read())
				{
					// Index 1 is 类型编号 here because the query selects 类型名称 first, so the items read
					// "类型编号 , 类型名称", the format that AddPosition parses.
					this.ddlDispatchType.Items.Add(sqlDataReader1[1].ToString() + " , " + sqlDataReader1[0].ToString());
				}
				sqlDataReader1.Close();

				if (Session["Copy"]!=null)
				{
					bool bTemp =false;
					txtOrderType.Text = Session["DataGridSelection"].ToString();
					sqlCommand1.CommandText = "select 类型名称,默认值  from 采购进货_采购类型"
						+" where 采购类型=@OrderType";
					sqlCommand1.Parameters.Add(new SqlParameter("@OrderType", txtOrderType.Text));
					sqlDataReader1 = sqlCommand1.ExecuteReader();
					if (sqlDataReader1.Read())
					{
						this.txtTypeName.Text = sqlDataReader1[0].ToString()+"复制1";
						// GetBoolean reads 默认值 as a bit value and throws if it is NULL.
						bTemp = sqlDataReader1.GetBoolean(1);
					}
					sqlDataReader1.Close();
					sqlCommand1.Parameters.Clear();

					this.txtOrderType.Text+="复制1";
					// The list is rebuilt with the columns selected in the opposite order, which
					// gives the same "类型编号 , 类型名称" text as the first fill.
					sqlCommand1.CommandText = "select  类型编号, 类型名称"
						+ " from  仓储库存_收发类型 "
						+ "  order by  类型编号 ";
					sqlDataReader1 = sqlCommand1.ExecuteReader();
					ddlDispatchType.Items.Clear();

					while (sqlDataReader1.Read())
					{
						ddlDispatchType.Items.Add(sqlDataReader1[0].ToString() + " , " + sqlDataReader1[1].ToString());
					}
					sqlDataReader1.Close();

					if(bTemp == false)
						this.cbxDefault.Checked = false ;
					else
						this.cbxDefault.Checked = true ;
				}
				this.sqlConnection1.Close();
				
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "ordertype_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Exit sets Session["Event"] and closes the window. Save and next both check the inputs
		/// first; next keeps the window open to add another copy of what was just saved.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//Toolbar按钮单击事件
			if(sender.ToString()=="ToolbarButton - btnExit")
			{	//退出按钮
				Session.Add("Event", "ShowAll");
				JSUtil.CloseWindow(this);
			}
			else
			{	//验证录入数据的合法性
				if(txtOrderType.Text.Trim()=="")
				{
					JSUtil.Alert(this,"类型编号不能为空！");
					return;
				}
				else
				{
					string temp1 =  this.txtOrderType.Text.ToString().Trim();

					// Accepts only ASCII letters and digits: a character is rejected only when it
					// falls outside a–z, 0–9 and A–Z, so "AB12" passes while "AB-1" is rejected at
					// the '-'.
					for(int i=0;i<temp1.Length;i++)
					{
						if(temp1[i]<'a'||temp1[i]>'z')
						{
							if(temp1[i]>'9'||temp1[i]<'0')
							{
								if(temp1[i]<'A'||temp1[i]>'Z')
								{
									JSUtil.Alert(this,"输入的类型编号有误，请重新输入！");
									return ;
								}
								
							}
					
						}
				
							
						
					}
				}

				if(txtTypeName.Text.Trim()=="")
				{
					JSUtil.Alert(this,"类型名称不能为空！");
					return;
				}
				else
				{	//添加类型
					if(sender.ToString()=="ToolbarButton - btnSave")
					{
						// AddPosition may have replaced the selected item's text with a bare 类型编号,
						// so the list is reloaded before the user retries; AddPosition has closed
						// the connection, which is why it is opened again here.
						if(AddPosition()==-1)
						{
							SqlCommand s = new SqlCommand();
							s.Connection = sqlConnection1;
							this.sqlConnection1.Open();
							s.CommandText = "select  类型编号, 类型名称"
								+ " from  仓储库存_收发类型 "
								+ "  order by  类型编号 ";
							SqlDataReader sd = s.ExecuteReader();
							ddlDispatchType.Items.Clear();

							while (sd.Read())
							{
								ddlDispatchType.Items.Add(sd[0].ToString() + " , " + sd[1].ToString());
							}
							sd.Close();

							this.sqlConnection1.Close();
							return ;
						}
						Session.Add("Event", "ShowAll");
						JSUtil.CloseWindow(this);
						
					}
					else if(sender.ToString()=="ToolbarButton - btnNext")
					{

						SqlCommand s = new SqlCommand();
						s.Connection = sqlConnection1;
						SqlDataReader sd;
						if(AddPosition()==-1)
						{
							this.sqlConnection1.Open();
							s.CommandText = "select  类型编号, 类型名称"
								+ " from  仓储库存_收发类型 "
								+ "  order by  类型编号 ";
							sd = s.ExecuteReader();
							ddlDispatchType.Items.Clear();

							while (sd.Read())
							{
								ddlDispatchType.Items.Add(sd[0].ToString() + " , " + sd[1].ToString());
							}
							sd.Close();

							this.sqlConnection1.Close();
							return ;
						}
						// After a successful add the list is reloaded for the same reason, and the
						// form is then prefilled with the kept code and name plus "复制1" and with
						// the kept default flag.
						this.sqlConnection1.Open();
						s.CommandText = "select  类型编号, 类型名称"
							+ " from  仓储库存_收发类型 "
							+ "  order by  类型编号 ";
						sd = s.ExecuteReader();
						ddlDispatchType.Items.Clear();

						while (sd.Read())
						{
							ddlDispatchType.Items.Add(sd[0].ToString() + " , " + sd[1].ToString());
						}
						sd.Close();

						this.sqlConnection1.Close();

						txtOrderType.Text = strOrderType+"复制1";
						txtTypeName.Text = strTypeName+"复制1";
						if (iTemp==0)
							this.cbxDefault.Checked = false ;
						else
							this.cbxDefault.Checked = true ;
						
					}
				}
				
			}
		}
	}
}
