/*
 * Provides the filter frame for the MPS plan view. On first load, one database pass fills three
 * drop-down lists: MPS material ids, last MPS calculation times and material categories. Each
 * selection, and each edit of the material id text box, writes its value into one of four session
 * keys (mpsplan_materID, mpsplan_preTime, mpsplan_materType, mpsplan_isManu). It then re-posts the
 * plan_right frame, which builds its queries from those keys. Init clears all four keys on the
 * first request, so filtering starts empty. The material list stays hidden until the request field
 * doubelick arrives as "true", and it hides again after a pick.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsplan_left 的摘要说明。
	/// </summary>
	public class mpsplan_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList ddlPreTime;
		protected System.Web.UI.WebControls.DropDownList ddlIsManu;
		protected System.Web.UI.WebControls.DropDownList ddlType;
		protected System.Web.UI.WebControls.TextBox txtMaterID;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList ddlMaterID;
		//定义一个SqlConnection对象连接到数据中心所服务的SQLServer数据库
		SqlConnection	sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label2;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(! IsPostBack)
			{
				// InitDdl runs only on the first request, and postbacks rely on view state to keep
				// the items. ddlMaterID and ddlPreTime are never cleared, so a second call would
				// add duplicate entries.
				InitDdl();
				// Double-clicking the text box calls the client function dbl_click(), which is
				// expected to post back with doubelick set.
				txtMaterID.Attributes.Add("OnDblclick","dbl_click();");

			}
			// When the list is shown, startup script sets the hidden field to "null". The next
			// post then carries that value and does not reopen the list.
			if(Request["doubelick"] == "true")
			{
				JSUtil.ExecuteStartup(this,"document.all.doubelick.value = \"null\"");
				ddlMaterID.Visible = true;
			}

		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.ddlMaterID.SelectedIndexChanged += new System.EventHandler(this.ddlMaterID_SelectedIndexChanged);
			this.ddlPreTime.SelectedIndexChanged += new System.EventHandler(this.ddlPreTime_SelectedIndexChanged);
			this.ddlIsManu.SelectedIndexChanged += new System.EventHandler(this.ddlIsManu_SelectedIndexChanged);
			this.ddlType.SelectedIndexChanged += new System.EventHandler(this.ddlType_SelectedIndexChanged);
			this.txtMaterID.TextChanged += new System.EventHandler(this.txtMaterID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.mpsplan_left_Init);
			this.PreRender += new System.EventHandler(this.mpsplan_left_PreRender);

		}
		#region 初始化下拉选单ddl
		/// <summary>
		/// Both queries share one open connection. The first reader must be closed before the
		/// second ExecuteReader, because a SqlConnection allows only one open reader here.
		/// </summary>
		private void InitDdl()
		{
			//取出所有物料者
			SqlCommand	myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			myCommand.CommandText = "select distinct 物料编号, 上次MPS计算时间 from 物料档案_控制档案 where 计划方法 = 'MPS' order by 物料编号";
			sqlConnection1.Open();
			SqlDataReader myReader=myCommand.ExecuteReader();
			// Index 0 is a placeholder with an empty value. The right frame treats an empty or
			// blank session value as "no filter".
			ddlMaterID.Items.Add("请选择");
			ddlMaterID.Items[0].Value = "";
			ddlPreTime.Items.Add("请选择");
			ddlPreTime.Items[0].Value = "";

			// Separate counters are needed because blank times are skipped. For example, rows (A,
			// blank) and (B, t) put A at 1 and B at 2 in ddlMaterID, but t at 1 in ddlPreTime.
			int i =1;
			int j=1;
			while(myReader.Read())
			{

				ddlMaterID.Items.Add(myReader[0].ToString());
				ddlMaterID.Items[i].Value =myReader[0].ToString();
				i ++;

				// DISTINCT applies to the pair of columns, so two materials with the same
				// calculation time add that time twice to ddlPreTime.
				if(myReader[1].ToString().Trim()!="")
				{
					ddlPreTime.Items.Add(myReader[1].ToString());
					ddlPreTime.Items[j].Value =myReader[1].ToString();
					j++;
				}
			}
			myReader.Close();

			//取出所有物料类别
			myCommand.CommandText="SELECT DISTINCT A.分类编号, A.分类名称 FROM 物料档案_物料分类 A INNER JOIN  [物料档案_基本档案] B ON A.分类编号 = B.物料分类 ORDER BY A.分类编号";

			myReader=myCommand.ExecuteReader();
			ddlType.Items.Clear();
			ddlType.Items.Add("请选择");
			ddlType.Items[0].Value = "";
			
			i =1;
			while(myReader.Read())
			{
				// The visible text is "code,name", but the value is the code alone. The right
				// frame compares that value with 物料分类.
				ddlType.Items.Add(myReader[0].ToString()+","+myReader[1].ToString());
				ddlType.Items[i].Value =myReader[0].ToString();
				i++;
			}			
			myReader.Close();
			sqlConnection1.Close();
		}
		#endregion
		#endregion
		#region 选单事件
		private void ddlMaterID_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list value is the material id. Copying the text into txtMaterID keeps the box in
			// step, and hiding the list ends the double-click pick.
			Session.Add("mpsplan_materID",ddlMaterID.SelectedItem.Value.ToString());
			
			txtMaterID.Text=ddlMaterID.SelectedItem.Text;
			ddlMaterID.Visible = false;
			
			JSUtil.SubmitForm(this,"parent.frames[\"plan_right\"].mpsplan_right");
		}
		#endregion

		private void mpsplan_left_PreRender(object sender, System.EventArgs e)
		{
			// The incoming doubelick value is echoed back as a hidden field, so the client script
			// and the next request see it.
			RegisterHiddenField("doubelick",Request["doubelick"]);
		
		}


		/// <summary>
		/// Picking the placeholder stores an empty string, which removes this filter in the right
		/// frame.
		/// </summary>
		private void ddlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session.Add("mpsplan_materType",ddlType.SelectedItem.Value.ToString());
			JSUtil.SubmitForm(this,"parent.frames[\"plan_right\"].mpsplan_right");
		}
		private void ddlIsManu_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The value is compared with the 购制 column in the right frame.
			Session.Add("mpsplan_isManu",ddlIsManu.SelectedItem.Value.ToString());
			JSUtil.SubmitForm(this,"parent.frames[\"plan_right\"].mpsplan_right");
		}
		private void ddlPreTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The stored value is the time text taken from the list and is matched against
			// 上次MPS计算时间.
			Session.Add("mpsplan_preTime",ddlPreTime.SelectedItem.Value.ToString());
			JSUtil.SubmitForm(this,"parent.frames[\"plan_right\"].mpsplan_right");
		}

		private void mpsplan_left_Init(object sender, System.EventArgs e)
		{
			// Filters are reset only on first load, so values chosen during postbacks survive.
			if(! IsPostBack)
			{
				Session.Remove("mpsplan_preTime");
				Session.Remove("mpsplan_isManu");
				Session.Remove("mpsplan_materType");
				Session.Remove("mpsplan_materID");
			}
		}

		private void txtMaterID_TextChanged(object sender, System.EventArgs e)
		{
			// Typed text overwrites any id chosen from the list, because both write the same
			// session key.
			Session.Add("mpsplan_materID",this.txtMaterID.Text);
			JSUtil.SubmitForm(this,"parent.frames[\"plan_right\"].mpsplan_right");
		}

	}
}
