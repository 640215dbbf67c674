/*
 * Query dialog body, where the user enters a start and end number by typing or through a lookup
 * dialog. Button1 first checks with CG_comeinuntread_left_query that the range returns a row. On
 * success it stores the range in Session as myQueryCondition1 and myQueryCondition2, sets the
 * window's returnValue to "SubmitForm" and closes. Picking from the lookup takes two postbacks:
 * the first opens SelectAdjustNo_dialog and remembers in ViewState which box asked, and the next
 * copies Session mySelectedAdjustNo into that box.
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
	/// comeinuntread_Query_frame 的摘要说明。
	/// </summary>
	public class comeinuntread_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum2;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum1;

		
		/// <summary>
		/// One connection per page instance, opened and closed inside HaveCheck_AcceptOrderNum.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region HaveCheck_AcceptOrderNum方法----判断指定范围内是否有新数据
		/// <summary>
		/// 判断指定范围内是否有新数据
		/// </summary>
		private bool HaveCheck_AcceptOrderNum()
		{
			// Only existence matters: the reader is read once, and have becomes true if the
			// procedure returns at least one row.
			bool have=false;

			SqlDataReader drShow;
			SqlCommand sqlCommand1=new SqlCommand("CG_comeinuntread_left_query",sqlConnection1);
			sqlCommand1.CommandType = CommandType.StoredProcedure;

			sqlCommand1.Parameters.Add("@startnum", System.Data.SqlDbType.NChar, 9);
			// An empty box is sent as "0", the same rule the left frame's ShowQueryResult applies
			// to its bounds.
			if(txtCheck_AcceptNum1.Text.ToString().Equals("")) sqlCommand1.Parameters["@startnum"].Value="0";
			else sqlCommand1.Parameters["@startnum"].Value=txtCheck_AcceptNum1.Text.ToString();

			sqlCommand1.Parameters.Add("@endnum", System.Data.SqlDbType.NChar, 9);
			if(txtCheck_AcceptNum2.Text.ToString().Equals("")) sqlCommand1.Parameters["@endnum"].Value="0";
			else sqlCommand1.Parameters["@endnum"].Value=txtCheck_AcceptNum2.Text.ToString();

			sqlCommand1.Connection.Open();
			drShow=sqlCommand1.ExecuteReader();
			if (drShow.Read())
			{
				have=true;				
			}
			drShow.Close();
			sqlCommand1.Connection.Close();

			return have;
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// Double-clicking a box calls the client function DataGridPro_OnDblClick with that
				// box's label text, which is expected back as the HiddenCommon request field.
				txtCheck_AcceptNum2.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtCheck_AcceptNum1.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
			}

			// Taking a lookup result has priority over opening the lookup. The number goes into
			// the box named by KindCommon, and both markers are cleared so it is applied once.
			if(Session["mySelectedAdjustNo"] != null && this.ViewState["KindCommon"] != null)
			{
				Session["comeinuntread"]=null;
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "起始单号":
						this.txtCheck_AcceptNum1.Text=Session["mySelectedAdjustNo"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["mySelectedAdjustNo"]=null;
						break;

					case "结束单号":
						this.txtCheck_AcceptNum2.Text=Session["mySelectedAdjustNo"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["mySelectedAdjustNo"]=null;
						break;

					default:
						break;
				}
			}
			else
				if(Request["HiddenCommon"] != null && Request["HiddenCommon"]!="")
			{
				// Session comeinuntread stays set while the lookup is pending and is cleared when
				// its result is taken.
				Session.Add("comeinuntread","comeinuntread");
				switch(Request["HiddenCommon"])
				{
					case "起始单号":
						// Both labels open the same lookup, and only the ViewState marker differs;
						// the next postback uses that marker to pick the target box.
						JSUtil.OpenDialog(this, "SelectAdjustNo_dialog.aspx", 380, 520,"comeinuntread_query_frame");
						this.ViewState["KindCommon"]="起始单号";
						break;

					case "结束单号":
						JSUtil.OpenDialog(this, "SelectAdjustNo_dialog.aspx", 380, 520,"comeinuntread_query_frame");
						this.ViewState["KindCommon"]="结束单号";
						break;

					default:
						break;
				}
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.comeinuntread_query_frame_PreRender);
		}
		#endregion

		private void Button2_Click(object sender, System.EventArgs e)
		{           
			JSUtil.CloseParent(this);
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// When the range returns no row, the dialog stays open and nothing goes into Session.
			if(HaveCheck_AcceptOrderNum().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}

			// directcomein_left's Page_Load reads these keys and removes them after one use.
			Session.Add("myQueryCondition1",this.txtCheck_AcceptNum1.Text.ToString());
			Session.Add("myQueryCondition2",this.txtCheck_AcceptNum2.Text.ToString());

			// 设置返回值
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			// 关闭本对话框
			JSUtil.CloseParent(this);
		}

		private void comeinuntread_query_frame_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the incoming HiddenCommon value as a hidden field on every render, so the
			// posted value carries into the next postback.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
