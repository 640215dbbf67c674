/*
 * Loads the header of an existing 7102 return document named by strNumber and lets the user change
 * its date. The date picker uses the same HiddenCommon, ViewState and Session round trip as the
 * add page, with Session["Date"] as its only result. When Session["Event"] is "EditSave", the date
 * is validated, the header goes into Session["strMatter"], and the lower frame's edit form is
 * submitted. On failure, Event becomes EditSaveMiss and the top frame is submitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// 窗口名：untreadhave_main_topEdit
	/// 接收参数：主表头ID
	/// 输出参数：无
	/// 功能：修改主表头信息
	/// </summary>
	
	public class untreadhave_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtManufacturer;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;

		// <summary>
		// 页面加载时事件
		// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				//需要登录

				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(! IsPostBack)
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");

				if(! IsPostBack )	
					if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
						Control_Init(Request.QueryString["strNumber"]);
			
			}

			// 通过Session来获得返回值
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())  //返回赋值区分类型
				{
					case "初期日期":
						txtDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null; 	//用后清空
						Session["Date"] = null; 	//用后清空						
						break;
				}		
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"untreadhave_main_topEdit")	;	
						ViewState["KindCommon"]="初期日期";
						break;
				}			
			}	
			// Clears HiddenCommon in the browser so the date dialog is not reopened on the next
			// postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			// 判断保存提交类型
			if(Session["Event"]!=null) 
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":          
						// 修改记录
						if (EditSave()==0)
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadhave_main_downEdit");
						else 
						{
							// 重设 Event 变量
							Session["Event"] ="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadhave_top") ;
						}
						break;
				}
			}
		}
		// <summary>
		// 初始化显示
		// </summary>
		private void Control_Init(string strID)
		{
			// The left join keeps the document even with no department row; the name after the dot
			// is then empty.
			string strSql = "Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7102' and  单据编号='" + strID.Replace("'", "''") + "'";
			DBZenberia dbhx = new DBZenberia();
			// When no document matches, the controls keep their existing values.
			if (dbhx.ExecuteSelectCommand(strSql,"仓储库存_业务主表") <1)
				return;
			DataTable dt = dbhx.theDataSet.Tables["仓储库存_业务主表"];

			//对各个控件进行更新操作
			txtNumber.Text = dt.Rows[0]["单据编号"].ToString();
		
			// Keeps only the text before the first space of the date's string form, which drops
			// the time part.
			txtDate.Text = dt.Rows[0]["单据日期"].ToString().Split(' ')[0];

			txtManufacturer.Text = dt.Rows[0]["业务单位"].ToString() + "." + dt.Rows[0]["部门名称"].ToString();
			//状态初始化
			if (dt.Rows[0]["状态"].ToString() == "OP")
				txtState.Text = "OP.未改库存";
			// Only OP and CL are mapped; any other status leaves txtState unchanged.
			if (dt.Rows[0]["状态"].ToString() == "CL")
				txtState.Text = "CL.已改库存";




		}
		// <summary>
		// 保存修改方法
		// </summary>
		private int EditSave()
		{
			// 非空检验
			if (txtDate.Text=="")
			{
				JSUtil.Alert(this,"退制日期不能为空，请填写！");
				return -1;
			}
			// Only the date is checked; the number and unit are taken as shown.
			try
			{
				DateTime dt = Convert.ToDateTime(txtDate.Text) ;
			}
			catch
			{
				JSUtil.Alert(this,"你输入的退制日期类型出错，请重新输入！");
				return -1;
			}

			// Uses the same four-element layout as the add page. This page's code never fills
			// txtPrefix. The unit code is recovered by cutting at the first dot, which reverses
			// the code-dot-name format built in Control_Init.
			string [] strMatter = new string [4] {txtPrefix.Text , txtNumber.Text , txtDate.Text , txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))};

			Session["strMatter"] = strMatter ;

			return 0;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.untreadhave_main_topEdit_PreRender);

		}
		#endregion

		private void untreadhave_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		
		}

	}
}
