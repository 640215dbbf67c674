/*
 * Collects two material numbers in a dialog, checks them against the database and hands them back
 * through session state. Init adds client handlers to both text boxes. A postback copies a
 * material chosen in the picker, left in session, into the box named by the query string. Button1
 * checks the second box, runs CG_editpurchase2_query through HaveData, and only when that returns
 * a row does it store both trimmed values as myQueryCondition1/2 before calling
 * JSUtil.CloseParent.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// 储备件订货统计--查询条件ـ框架页面
	/// </summary>
	public class editpurchase2_query_frame : System.Web.UI.Page
	{
        /// <summary>
        /// Built from the BrametraSqlConnectionString app setting for each page instance; HaveData
        /// is the only method that opens it, and it closes the connection again before returning.
        /// </summary>
        SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#region 自动产生变量
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
		#endregion
		#region 各种自定义函数
		/// <summary>
		/// Called from the Init handler on every request; attributes added before view-state
		/// tracking starts are not kept in view state, so they have to be added again on each
		/// request, as this does.
		/// </summary>
		private void myStatement()
		{
			//动作:checkbox脚本准备
			
			this.txtMaterialNum1.Attributes.Add("OnDblClick","SelectMateriel()");
			this.txtMaterialNum2.Attributes.Add("OnDblClick","SelectMateriel()");
		
			this.txtMaterialNum1.Attributes.Add("onfocus","myfocus()");
			this.txtMaterialNum2.Attributes.Add("onfocus","myfocus()");
		}
		/// <summary>
		/// The query string's clickedid must name a TextBox on this page; both session keys are
		/// cleared after use, so one selection is applied only once.
		/// </summary>
		private void myEvent()
		{
			if(Session["mySelectedMaterielInMain2"]!=null&&Session["mySelectedMaterielNameInMain2"]!=null)
			{
				((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).ToolTip=Session["mySelectedMaterielNameInMain2"].ToString().Trim();
	
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
		}
		/// <summary>
		/// Returns false and shows an alert when DateTime.Parse rejects the text; the parsed value
		/// is thrown away.
		/// </summary>
		private bool HaveDate(string strs1)
		{
			bool bresult=true;
			DateTime dOrderdate;
			dOrderdate=System.DateTime.Parse("1900-01-01");
			try
			{
				dOrderdate=System.DateTime.Parse(strs1);
			}
			catch
			{
				bresult=false;
				JSUtil.Alert(this,"输入的日期有误！");
				
			}
			return bresult;
		}

		/// <summary>
		/// True when the procedure returns at least one row; an empty box is sent as "0", so a
		/// blank first number still runs the query.
		/// </summary>
		private bool HaveData()
		{
			bool bResults=false;

			SqlDataReader myReader1;
			SqlCommand myCommand1=new SqlCommand("CG_editpurchase2_query",sqlConnection1);
			myCommand1.CommandType=CommandType.StoredProcedure;
			myCommand1.CommandTimeout = 360;
			myCommand1.Parameters.Add("@num1",SqlDbType.NVarChar,20);
			if(this.txtMaterialNum1.Text.ToString().Equals(""))
			{
				myCommand1.Parameters["@num1"].Value="0";
			}
			else
			{
				myCommand1.Parameters["@num1"].Value=this.txtMaterialNum1.Text.ToString();
			}
			myCommand1.Parameters.Add("@num2",SqlDbType.NVarChar,20);
			if(this.txtMaterialNum2.Text.ToString().Equals(""))
			{
				myCommand1.Parameters["@num2"].Value="0";
			}
			else
			{
				myCommand1.Parameters["@num2"].Value=this.txtMaterialNum2.Text.ToString();
			}

			myCommand1.Connection.Open();
			myReader1=myCommand1.ExecuteReader();
			if(myReader1.Read())
			{
				bResults=true;
			}
			myReader1.Close();
			myCommand1.Connection.Close();

			return bResults;
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A first GET has nothing back from the picker yet, so only postbacks look for a
			// selection.
			if(IsPostBack==false)
				return ;

			//动作:检查返回的input值
			myEvent();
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editpurchase2_query_frame_Init);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			//动作:检查前端栏位填写完整性
			if(this.txtMaterialNum2.Text.ToString().Trim().Equals(""))
			{
				string strScript="<script language=javascript>";
				strScript+="alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
				strScript+="</script>";
				// The time in the key keeps it unique, because a script key that is already
				// registered on the page is not emitted a second time.
				this.RegisterStartupScript("txtMaterialNum2"+System.DateTime.Now.ToString(),strScript);
				return;
			}
            //动作:和数据库检查数据与前端栏位数据的正确性
			if(HaveData().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
			// editpurchase3_left's Page_Load reads and clears these same keys; Session.Add
			// replaces any earlier value.
			Session.Add("myQueryCondition1",this.txtMaterialNum1.Text.ToString().Trim());
			Session.Add("myQueryCondition2",this.txtMaterialNum2.Text.ToString().Trim());
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// Closes without writing to session, so no query condition is passed back.
			JSUtil.CloseParent(this);
		}
		
		private void editpurchase2_query_frame_Init(object sender, System.EventArgs e)
		{
			//脚本生成前所需数据加载
			myStatement();
		}
	}
}
