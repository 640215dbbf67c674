/*
 * Adds a settlement method under a parent code passed as txtID in the query string. A toolbar
 * click first checks the required fields. It then calls GetRule, which sets ParentKey,
 * ParentNodeLen and Step from the query string and the level rule. Only after that does
 * AddPosition insert the row, because it reads those fields. A new page instance serves each
 * request, so these fields hold values only within the request that sets them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// balance_add_right 的摘要说明。
	/// </summary>
	public class balance_add_right : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.RadioButtonList radManageID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// One connection per page instance; each method opens it and closes it itself.
		/// </summary>
		protected SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected int[][] arrEncodeRule;
		/// <summary>
		/// Set only by GetRule, and only when the parent's length matches a level; otherwise it
		/// keeps its default of 0. It is stored as 结算级次.
		/// </summary>
		private int Step;
		
		private int ParentNodeLen=0;
		private string ParentKey="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限管理
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.Redirect with a single argument ends the response itself, so the two
				// lines after it are not reached.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//得到txtID的值			
			if (!IsPostBack )
			{
				// Only on the first load, so a code the user has edited survives postbacks.
				if ( Request["txtID"] != null)
				{
					txtID.Text = Request["txtID"];
				}
			}

			// With no parent in the query string, the new code is treated as top level.
			if ( Request["txtID"] == null )
			{
				ParentKey = "";
				ParentNodeLen=0;
			}
		}

		#region Web Form Designer generated code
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


		//初始化右边TextBox
		protected void Init_Txt()
		{
			bool Switch;
			SqlCommand sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlSelectCommand1.Connection = sqlConnection1;

			// Needs Session["Copy"] to hold a code; the key is removed below once the row has been
			// read.
			txtID.Text = Session["Copy"].ToString();

			//打开数据库,得到tb5
			sqlSelectCommand1.CommandText = "select 结算名称,管理标志  from 基础信息_结算方式 where 结算编号 =@ID";
			sqlSelectCommand1.Parameters.Add(new SqlParameter("@ID", txtID.Text));
			sqlConnection1.Open();
			SqlDataReader myReader1;
			try
			{
				myReader1 = sqlSelectCommand1.ExecuteReader();
				if(!myReader1.Read())
				{
					myReader1.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1508));
					return;
				}
			}
			catch
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1508));
				return;
			}
			txtName.Text = myReader1.GetValue(0).ToString();
			// 管理标志 is read as a bool: true selects radio item 0 and false selects item 1.
			Switch = (bool)myReader1.GetValue(1);
			myReader1.Close();
			sqlConnection1.Close();

			Session.Remove("Copy");

			//**!!!**/*0=Off, 1=On;
			if ( Switch == true)
			{
				radManageID.Items[0].Selected = true;
			}
			if ( Switch == false)
			{
				radManageID.Items[1].Selected = true;
			}
		}

		/// <summary>
		/// Returns 0 on success and -1 on any failure. In order, it rejects a duplicate code,
		/// checks that the parent exists, inserts the row with 末级标志 0, sets the parent's 末级标志 to 1
		/// and logs with type 32. One command object is reused, so its parameters accumulate from
		/// step to step.
		/// </summary>
		private int AddPosition()
		{
			SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// @ID is added once and serves every statement that follows.
			sqlCommand1.Parameters.Add(new SqlParameter("@ID", txtID.Text));

			//判断该新建单位编码是否存在
			sqlCommand1.CommandText = "select 结算编号 from 基础信息_结算方式 where 结算编号=@ID";
			sqlConnection1.Open();
			SqlDataReader myReader1= sqlCommand1.ExecuteReader();
			if (myReader1.Read())
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1509));
				myReader1.Close();
				sqlConnection1.Close();
				// A code that already exists is refused with message 1509, and nothing is written.
				return -1;
			}
			myReader1.Close();

			//如果该单位存在，则更改上级单位为非末级
			if( ParentKey !=null && ParentKey!="")
			{
				//确定该单位的上级单位存在
				sqlCommand1.CommandText="select 结算编号 from 基础信息_结算方式 where 结算编号 =@ParentKey";
				// @ParentKey stays in the collection, so the update further down can use it.
				sqlCommand1.Parameters.Add(new SqlParameter("@ParentKey", ParentKey));
				myReader1=sqlCommand1.ExecuteReader();
				if (myReader1.Read())
				{
					myReader1.Close();
					sqlCommand1.CommandText = "insert into 基础信息_结算方式(结算编号,结算名称,管理标志,结算级次,末级标志) values (@ID,@Name,@Manage,@Step,0)";
					sqlCommand1.Parameters.Add(new SqlParameter("@Name", txtName.Text));
					sqlCommand1.Parameters.Add(new SqlParameter("@Manage", radManageID.SelectedItem.Value));
					sqlCommand1.Parameters.Add(new SqlParameter("@Step", this.Step));
					try
					{
						sqlCommand1.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1510)+e.Message);
						this.sqlConnection1.Close();
						return -1;
					}
				
				}
				else
				{
					// If the parent code is missing, the method returns -1 without an alert.
					sqlConnection1.Close();
					return -1;
				}
			}
			else
			{
				sqlCommand1.CommandText = "insert into 基础信息_结算方式(结算编号,结算名称,管理标志,结算级次,末级标志) values (@ID,@Name,@Manage,@Step,0)";
				sqlCommand1.Parameters.Add(new SqlParameter("@Name", txtName.Text));
				sqlCommand1.Parameters.Add(new SqlParameter("@Manage", radManageID.SelectedItem.Value));
				sqlCommand1.Parameters.Add(new SqlParameter("@Step", this.Step));
				try
				{
					sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1510)+e.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
			
			//如果有上级
			if (ParentNodeLen != 0)
			{
				// ParentNodeLen and ParentKey both come from the same query value in GetRule, so
				// when ParentNodeLen is nonzero, @ParentKey was already added above.
				sqlCommand1.CommandText = "update 基础信息_结算方式 set 末级标志="+1+" where 结算编号=@ParentKey";

				try
				{
					sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1510)+e.Message);
					sqlConnection1.Close();
					return -1;
				}
			}

			//获取自动编号号，写日志
			sqlCommand1.CommandText="select 自动编号 from 基础信息_结算方式 where 结算编号 = @ID";
			myReader1 = sqlCommand1.ExecuteReader();
			if(myReader1.Read())
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,32,myReader1[0].ToString(),"增加结算方式成功！");
			myReader1.Close();
			sqlConnection1.Close();

			return 0;
		}
	
		//按照编码规则填充txtID				
		protected int GetRule(TextBox txtbox)
		{
			// 取得编码规则
			string theEncodeRule="";

			// Taken from the query string, so the parent code is always the one the left tree
			// linked to, not the text the user typed.
			ParentKey=Request["txtID"];
			ParentNodeLen=Request["txtID"].Length;	

			SqlCommand sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlSelectCommand1.Connection = sqlConnection1;
			// The rule is found by 名称 here, while the tree page selects it by 参数编号; both rows must
			// hold the same digits for the tree and this check to agree.
			sqlSelectCommand1.CommandText = "Select 设置值 From 系统数据_参数规则 Where (名称='cSettleLevel')" ;

			//释果集
			this.sqlConnection1.Open();
			SqlDataReader myReader1;
			try
			{
				myReader1 = sqlSelectCommand1.ExecuteReader();
				myReader1.Read();
			}
			catch
			{						
				//扑捉异常
				return -1;
			}		
			theEncodeRule = myReader1.GetValue(0).ToString();
			myReader1.Close();
			sqlConnection1.Close();

			//分配空间
			arrEncodeRule = new int[theEncodeRule.Length+1][];
			for (int i = 0; i< theEncodeRule.Length + 1; i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for (int i = 1; i < theEncodeRule.Length + 1; i++)
			{
				arrEncodeRule[i][0] = theEncodeRule[i - 1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
			}



			//检查编码是否符合规则

			if (ParentNodeLen == 0)
			{
				//判断txtID的长度是否是最小的
				if (txtbox.Text.ToString().Length	== arrEncodeRule[1][0])
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else//不是第一级
			{
				//长度是否合法
				if (txtbox.Text.Length > arrEncodeRule[theEncodeRule.Length][1])
				{
					return -1;
				}

				int theLen=0;
				theLen=ParentNodeLen;
				// A child must be longer than its parent. Together with the check above, this
				// rejects every child of a last-level parent, so i + 1 below stays in range.
				if (txtbox.Text.Length <= theLen && ParentNodeLen != 0)
				{
					return -1;
				}


				//子结点的编码前半部分必须和父结点的编码一样
				theLen= ParentNodeLen;
				string szParent="";
				szParent=Request["txtID"];
				// The child must start with the parent's full code.
				if ((txtbox.Text).Substring(0, theLen) != szParent)
				{
					return -1;
				}

				//循环测试
				for (int i = 1; i < theEncodeRule.Length + 1; i++)
				{
					// Finds the parent's level by its total length; the child must then have the
					// next level's total. With "224", parent "01" matches i = 1, so the child must
					// be 4 long, and Step receives the parent's level, 1.
					if (arrEncodeRule[i][1] == theLen)
					{
						if (txtbox.Text.Length != arrEncodeRule[i + 1][1] )
						{
							return -1;
						}
						Step = i;
					}
				}
				return 0;
			}	
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString().
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				// Hands "SubmitForm" back as the dialog's return value before closing it.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return ;
			}

			if (txtID.Text =="" || txtID.Text==null || txtName.Text =="" || this.radManageID.SelectedIndex == -1)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
				return ;
			}

			//按下“增加”按钮时对级别进行判断
			if (GetRule(txtID) == -1)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1512));
				return ;
			}

			//save
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				if (AddPosition()==-1)				
					return ;		

				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return ;
			}

			//next
			if (sender.ToString()=="ToolbarButton - btnNext")
			{
				if (AddPosition()==-1)				
					return ;		

				// Next keeps the dialog open and appends "复制" to the code, so the same code is not
				// submitted twice unchanged.
				txtID.Text += "复制";
				Session.Add("Event", "ShowAll");
				return ;
			}


		}


	}
}
