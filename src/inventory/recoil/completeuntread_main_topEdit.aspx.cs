/*
 * Header form for editing an existing document of business code 7102, loaded by the number given
 * in the query string. It uses the same dialog round trip as the add form, but only for the date
 * and reason boxes. HiddenCommon opens a dialog and records the kind in ViewState, and a later
 * postback copies the session value back. When Session["Event"] is "EditSave", EditSave validates
 * the header, stores it in Session["strMatter"] and submits the detail frame's edit form. On
 * failure the event becomes "EditSaveMiss" and the top frame's form is submitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using brametra.inventory.Adjust;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeuntread_main_topEdit 的摘要说明。
	/// </summary>
	public partial class completeuntread_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.Label Label5;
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
	

		#region 自定义
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))	{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				// Response.End stops the request here, so an anonymous visitor never reaches the
				// form code.
				Response.End();
			}
			if(!Page.IsPostBack)  {
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('单据日期');");
				txtReason.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('原因');");
				//初始化控件
				if ((Request.QueryString["strNumber"]!=null)&&(Request.QueryString["strNumber"]!="")) {
					// Without a number, nothing is loaded and the boxes stay empty.
					Control_Init(Request.QueryString["strNumber"]);
				}	
			}
			// Same session slot rule as the add form: kinds ending in 日期 wait for Session["Date"],
			// all others for Session["thingNumber"].
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null) {
				switch(this.ViewState["KindCommon"].ToString()) {
					case "单据日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						// Both markers are cleared so the picked date is applied once.
						Session["Date"]=null;
						break;
					case "原因":
						txtReason.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					default:
						break;
				}
			}
			else if (Request["HiddenCommon"]!=null) {
				switch(Request["HiddenCommon"])	 {
					case "单据日期":		//单据日期查询进行跳转
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"completeuntread_main_topEdit");
						this.ViewState["KindCommon"]="单据日期";
						break;
					case "原因":			//原因查询进行跳转
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"completeuntread_main_topEdit");
						this.ViewState["KindCommon"]="原因";
						break;
					default:
						break;
				}

			}

			// Clearing the hidden field on the client stops the next postback from reopening the
			// same dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			if (Session["Event"]!=null) {
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						if (EditSave()==0) {
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completeuntread_main_downEdit");
						}
						else {
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completeuntread_top");
						}
						break;
					default:
						break;
				}
			}
		}

		private void Control_Init(string strID)
		{
			string strSql="Select "+
				" 仓储库存_业务主表.原因码,"+ 
				" 仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态"+
				" from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 "+
				"where 业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// When no row matches, every box keeps its current value.
			if (DB.ExecuteSelectCommand(strSql,"仓储库存_业务主表")<1)  return;
			DataTable DT=DB.theDataSet.Tables["仓储库存_业务主表"];
			txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Only the text before the first space is kept, which drops the time part of the
			// stored date-time.
			txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Shown as code, ".", name, e.g. "D01.Sales"; EditSave cuts at the first "." to get
			// the code back.
			txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+ DT.Rows[0]["部门名称"].ToString();
			txtReason.Text=DT.Rows[0]["原因码"].ToString();
			// Only "OP" and "CL" are mapped; any other status leaves txtState unchanged.
			if (DT.Rows[0]["状态"].ToString()=="OP")  {
				txtState.Text="OP.未改库存";
			}
			if (DT.Rows[0]["状态"].ToString()=="CL")  {
				txtState.Text="CL.已改库存";
			}
		}

		/// <summary>
		/// Unlike AddSave, there is no empty-number or duplicate-number check here. The number is
		/// only checked for length, and the date must be present and parseable.
		/// </summary>
		private int EditSave()   
		{
			// 检验单号是否输入过长
			if (txtNumber.Text.Length>9)  {
				JSUtil.Alert (this,"入库单号长度不能大于9！");
				return -1;			
			}	
			// 入库日期不能为空，如果输入无效日期则给出错误提示
			if (txtDate.Text=="")  {
				JSUtil.Alert (this,"入库日期不能为空，请填写！");
				return -1;
			}
			try {
				Convert.ToDateTime( txtDate.Text );
			} 
			catch {
				JSUtil.Alert (this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			string[] arrInfo=new string[5];
			arrInfo[0]=txtPrefix.Text;							//前缀
			arrInfo[1]=txtNumber.Text;							//单据编号
			arrInfo[2]=txtDate.Text;							//单据日期
			arrInfo[3]=txtReason.Text;		  					//原因
			// Same cut as in the add form: "D01.Sales" becomes "D01", and text without a "." is
			// kept whole.
			arrInfo[4]=txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."));	//业务单位(部门编码)
			Session["strMatter"]=arrInfo;
			return 0;
		}
		#endregion		
		#region Web Form 设计器生成的代码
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
			this.txtReason.TextChanged += new System.EventHandler(this.txtReason_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.completeuntread_main_topEdit_PreRender);
		}
		#endregion

		private void txtReason_TextChanged(object sender, System.EventArgs e)
		{
			if (txtReason.Text=="") return;
			string strSql="select 原因码  from   基础信息_原因码表  where   原因码='"+txtReason.Text.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// Fewer than one matching row means the code is unknown, so the box is cleared.
			if (DB.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1) {
				txtReason.Text="";
				JSUtil.Alert (this,"无此原因码！");
			}
		}
		private void completeuntread_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the posted value so the client field exists on every
			// render.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);    
		}

	}
}
