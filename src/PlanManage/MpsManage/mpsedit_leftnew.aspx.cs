/*
 * Left selection pane for MPS editing in which ddlID starts hidden. A request carrying
 * idvalue=true swaps ddlID in for txtID until a value is picked. The lists are filled once from
 * the database, and dates are parsed and shown as short date strings. Each change stores its value
 * in Session under materID, materType, materPurchase or materDate, then submits the form
 * mpsedit_rightnew in the top window's edit_right frame.
 */
namespace brametra.PlanManage.MpsManage
{
	#region 应用程序的命名空间引用
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration ;

	#endregion

	/// <summary>
	/// mpsedit_leftnew 的摘要说明。
	/// </summary>
	public class mpsedit_leftnew : System.Web.UI.Page
	{
		#region 控件声明
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList ddlDate;
		protected System.Web.UI.WebControls.DropDownList ddlPurchase;
		protected System.Web.UI.WebControls.DropDownList ddlType;
		protected System.Web.UI.WebControls.DropDownList ddlID;
		
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label6;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region 页面初始化过程
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
			//设置双击效果
			txtID.Attributes.Add("ondblclick","txtdblclick();");

				
			//Doubleclick controls DropDownList Visible 
			if (!IsPostBack)
			{
				ddlID.Visible = false ;
				InitContent() ;
			}
			// This check runs on postbacks as well. The startup script resets the hidden idvalue
			// to "null" on the client, so the swap happens only for this request.
			if(Request["idvalue"]=="true")
			{
				//clear value
				JSUtil.ExecuteStartup(this,"document.all.idvalue.value = \"null\"");
				ddlID.Visible = true ;
				txtID.Visible = false;
			}
			
		}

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
			this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
			this.ddlID.SelectedIndexChanged += new System.EventHandler(this.ddlID_SelectedIndexChanged);
			this.ddlType.SelectedIndexChanged += new System.EventHandler(this.ddlType_SelectedIndexChanged);
			this.ddlPurchase.SelectedIndexChanged += new System.EventHandler(this.ddlPurchase_SelectedIndexChanged);
			this.ddlDate.SelectedIndexChanged += new System.EventHandler(this.ddlDate_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.mpsedit_leftnew_PreRender);

		}
		#endregion

		#region 初始化输入的控件内容
		private void InitContent()
		{
			//定义日期类型的变量，作计算用
			DateTime dateCurrent ;
			// Placeholder value only; it is overwritten before each use.
			dateCurrent = new System.DateTime() ;
			{
				SqlCommand SqlCmd = new SqlCommand();
				SqlCmd.Connection = sqlConnection1;
				 // The all item is built up front but inserted only when at least one material was
				 // read.
				 ListItem item = new ListItem("全部","全部");
				SqlCmd.CommandText = "select distinct 物料编号, 上次MPS计算时间 from 物料档案_控制档案 "
                    + "where 计划方法 = 'MPS' order by 物料编号" ;
									
				sqlConnection1.Open();
				SqlDataReader SqlDataR = SqlCmd.ExecuteReader();
				ddlID.Items.Add("请选择");
				ddlID.Items[0].Value = "";
				ddlDate.Items.Add("请选择");
				ddlDate.Items[0].Value = "";
				int i = 1;
				int d = 1;
				while(SqlDataR.Read())
				{
					ddlID.Items.Add(SqlDataR["物料编号"].ToString().Trim());
					ddlID.Items[i].Value = SqlDataR["物料编号"].ToString().Trim();
					i++;
					// Rows with an empty time are skipped. The others go through
					// Convert.ToDateTime and ToShortDateString, which drops the time of day and
					// uses the server's culture format. Several materials computed on the same day
					// each add that date, since repeats are not removed.
					if (SqlDataR["上次MPS计算时间"].ToString().Trim() != "")
					{
						dateCurrent = Convert.ToDateTime(SqlDataR["上次MPS计算时间"]) ;
						ddlDate.Items.Add(dateCurrent.ToShortDateString());
						ddlDate.Items[d].Value = dateCurrent.ToShortDateString();
						d ++;
					}
				}
				SqlDataR.Close();
				// If i is still 1, no MPS material was read, so the placeholder's text changes
				// instead of 全部 being added.
				if( i == 1 )
				{
					ddlID.Items[0].Text = "无可选项";
				}
				else
				{
					//插入“全部”选择列表
					
					ddlID.Items.Insert(1,item);
				}
				if (d == 1)
				{
					ddlDate.Items[0].Text = "无可选项";
				}

				//物料分类
				SqlCmd.CommandText = "SELECT DISTINCT A.分类编号, A.分类名称 FROM 物料档案_物料分类 A INNER JOIN  [物料档案_基本档案] B ON A.分类编号 = B.物料分类 ORDER BY A.分类编号" ;
				// The first reader is already closed, which the shared connection needs before the
				// category query can run.
				SqlDataR = SqlCmd.ExecuteReader();
				ddlType.Items.Add("请选择");
				ddlType.Items[0].Value = "";
				i = 1;
				while(SqlDataR.Read())
				{
					// Each entry shows the code and name joined by a comma, but its value is only
					// the code.
					ddlType.Items.Add(SqlDataR[0].ToString().Trim()+","+SqlDataR[1].ToString().Trim());
					ddlType.Items[i].Value = SqlDataR[0].ToString().Trim();
					i++;
				}
				SqlDataR.Close();
				if(i==1)
				{
					ddlType.Items[0].Text = "无可选项";
				}


				SqlDataR.Close();
				sqlConnection1.Close();
			}
		}
		#endregion

		#region PreRender
		/// <summary>
		/// The incoming idvalue is echoed into a hidden field on every render, so the client script
		/// always has the field to set.
		/// </summary>
		private void mpsedit_leftnew_PreRender(object sender, System.EventArgs e)
		{
			//Register DoubleClick - property
			RegisterHiddenField("idvalue",Request["idvalue"]);
		}
		#endregion

		#region 输入端的控件改变事件处理
		private void ddlID_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// txtID is shown again because the idvalue request hid it. It takes the picked text,
			// while Session gets the value, which is empty for the placeholder.
			txtID.Visible = true;
			txtID.Text = ddlID.SelectedItem.Text;
			ddlID.Visible = false;
			
			Session.Add("materID",ddlID.SelectedItem.Value);
			JSUtil.SubmitForm(this,"top.frames[\"edit_right\"].mpsedit_rightnew");
		}

		private void ddlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("materType",ddlType.SelectedItem.Value);
			JSUtil.SubmitForm(this,"top.frames[\"edit_right\"].mpsedit_rightnew");
		}

		private void ddlPurchase_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("materPurchase",ddlPurchase.SelectedItem.Value);
			JSUtil.SubmitForm(this,"top.frames[\"edit_right\"].mpsedit_rightnew");
		}

		private void ddlDate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("materDate",ddlDate.SelectedItem.Value);
			JSUtil.SubmitForm(this,"top.frames[\"edit_right\"].mpsedit_rightnew");
		}

		private void txtID_TextChanged(object sender, System.EventArgs e)
		{
			// Typed input is trimmed before it is stored, then the right frame's form is
			// submitted.
			Session.Add("materID",txtID.Text.Trim());
			JSUtil.SubmitForm(this,"top.frames[\"edit_right\"].mpsedit_rightnew");
		}


		#endregion
	
	}
}
