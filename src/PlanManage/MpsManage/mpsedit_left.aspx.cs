/*
 * Left selection pane for MPS editing that fills the material, date and category lists from the
 * database on first load. Each change stores the choice in Session under materID, materType,
 * materPurchase or materDate. It then submits the form mpsedit_right in the parent's edit_right
 * frame. Double-clicking txtID calls the client function Visible(). A request carrying
 * doubelick=true shows ddlID.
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
	/// mpsedit_left 的摘要说明。
	/// </summary>
	public class mpsedit_left : System.Web.UI.Page
	{
		#region 控件声明
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.DropDownList ddlID;
		protected System.Web.UI.WebControls.DropDownList ddlType;
		protected System.Web.UI.WebControls.DropDownList ddlPurchase;
		protected System.Web.UI.WebControls.DropDownList ddlDate;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region 页面组件初始化过程
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			txtID.Attributes.Add("OnDblclick","Visible();");

			{
				//Doubleclick controls DropDownList Visible 
				if(Request["doubelick"]=="true")
				{
					//clear value
					JSUtil.ExecuteStartup(this,"document.all.doubelick.value = \"null\"");
					// A startup script resets the hidden field to "null" on the client, so the
					// list is shown only for the request that asked for it.
					ddlID.Visible = true ;
				}

				// The lists are filled only on the first load; on postbacks their items come back
				// from view state.
				if (!IsPostBack)
				{
					InitContent() ;
					txtID.ToolTip = "双击可选编号，选择完后，请按回车以示确认。";
				}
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
			this.PreRender += new System.EventHandler(this.mpsedit_left_PreRender);

		}
		#endregion

		#region 初始化输入端的输入内容
		/// <summary>
		/// Both queries share one connection. The first reader is closed before the second
		/// ExecuteReader, because by default a connection serves one open reader at a time.
		/// </summary>
		private void InitContent()
		{
			SqlCommand SqlCmd = new SqlCommand();
			SqlCmd.Connection = sqlConnection1;

			SqlCmd.CommandText = "select distinct 物料编号, 上次MPS计算时间 from 物料档案_控制档案 "
                + "where 计划方法 = 'MPS' order by 物料编号" ;
									
			sqlConnection1.Open();
			SqlDataReader SqlDataR = SqlCmd.ExecuteReader();
			ddlID.Items.Add("请选择");
			ddlID.Items[0].Value = "";
			ddlDate.Items.Add("请选择");
			ddlDate.Items[0].Value = "";
			// i and d are the next free indexes in ddlID and ddlDate, after the placeholder at 0.
			// Example: rows (A01, a time) and (A02, empty) give ddlID entries 请选择, A01 and A02
			// with i = 3. They give ddlDate 请选择 plus that time with d = 2. 全部 is then inserted at
			// index 1.
			int i = 1;
			int d = 1;
			while(SqlDataR.Read())
			{
				ddlID.Items.Add(SqlDataR[0].ToString().Trim());
				ddlID.Items[i].Value = SqlDataR[0].ToString().Trim();
				i++;
				// Empty times are skipped, and no duplicates are removed, so materials that share
				// a time repeat it.
				if (SqlDataR[1].ToString().Trim() != "")
				{
					ddlDate.Items.Add(SqlDataR[1].ToString().Trim());
					ddlDate.Items[d].Value = SqlDataR[1].ToString().Trim();
					d ++;
				}
			}
			SqlDataR.Close();
			// If i is still 1, no MPS material was read, so the placeholder's text changes and 全部
			// is not added.
			if( i == 1 )
			{
				ddlID.Items[0].Text = "无可选项";
			}
			else
			{
				//插入“全部”选择列表
				ListItem item = new ListItem("全部","全部");
				ddlID.Items.Insert(1,item);
			}
			if (d == 1)
			{
				ddlDate.Items[0].Text = "无可选项";
			}

			//物料分类
			SqlCmd.CommandText = "SELECT DISTINCT A.分类编号, A.分类名称 FROM 物料档案_物料分类 A INNER JOIN  "
				+ "[物料档案_基本档案] B ON A.分类编号 = B.物料分类 ORDER BY A.分类编号" ;
			SqlDataR = SqlCmd.ExecuteReader();
			ddlType.Items.Add("请选择");
			ddlType.Items[0].Value = "";
			i = 1;
			while(SqlDataR.Read())
			{
				// Each entry shows the code and name joined by a comma, but its value is only the
				// code.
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
		#endregion

		#region 输入端的各控件事件

		private void txtID_TextChanged(object sender, System.EventArgs e)
		{
			Session.Add("materID",txtID.Text.Trim());
			JSUtil.SubmitForm(this,"parent.frames[\"edit_right\"].mpsedit_right");
		}

		private void ddlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("materType",ddlType.SelectedItem.Value);
			JSUtil.SubmitForm(this,"parent.frames[\"edit_right\"].mpsedit_right");
		}

		private void ddlPurchase_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("materPurchase",ddlPurchase.SelectedItem.Value);
			JSUtil.SubmitForm(this,"parent.frames[\"edit_right\"].mpsedit_right");
		}

		private void ddlDate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("materDate",ddlDate.SelectedItem.Value);
			JSUtil.SubmitForm(this,"parent.frames[\"edit_right\"].mpsedit_right");
		}


		private void ddlID_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The picked text is copied into txtID and the list is hidden again. The stored value
			// is empty for the placeholder and 全部 for the all item.
			txtID.Text = ddlID.SelectedItem.Text;
			// isDropDownList
			ddlID.Visible = false;
			Session.Add("materID",ddlID.SelectedItem.Value);
			JSUtil.SubmitForm(this,"parent.frames[\"edit_right\"].mpsedit_right");
		}

		#endregion

		#region PreRender事件
		private void mpsedit_left_PreRender(object sender, System.EventArgs e)
		{
			// The incoming doubelick value is echoed into a hidden field on every render, so the
			// client script always has the field to set.
			RegisterHiddenField("doubelick",Request["doubelick"]);

		}
		#endregion
	}
}
