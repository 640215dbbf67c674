/*
 * Edit page for the header of an existing '6102' return document, loaded by the "strNumber" query
 * string on the first request. Only the date dialog is handled: a double-click sets HiddenCommon,
 * the postback opens the calendar and records the kind in ViewState, and the next request copies
 * Session["Date"] into the box. When Session["Event"] is "EditSave", EditSave checks the date and
 * stores the header in Session["strMatter"]. On success the lower frame's edit form is submitted;
 * otherwise the event becomes "EditSaveMiss" and the top frame is submitted.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data ;
	using System.Web.UI ;
	using System.Web.UI.WebControls ;
	using System.Web.UI.HtmlControls ;

	public class comeinuntread_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label    Label6;


		protected System.Web.UI.WebControls.TextBox  txtManufacturer;
		protected System.Web.UI.WebControls.Label    Label4;


		protected System.Web.UI.WebControls.Label    Label3;
		protected System.Web.UI.WebControls.Label    Label2;
		protected System.Web.UI.WebControls.Label    Label1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			//用户登陆验证
			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!Page.IsPostBack)
			{
				//所有的与系统公用对话框链接的文本框都要做如下处理
				this.txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				this.txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('供应厂商');");

				if(Request.QueryString["strNumber"] !=null && Request.QueryString["strNumber"]!="")
				{
					ControlInit(Request.QueryString["strNumber"]);
				}
			}
			
			//处理提交请求
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "初期日期":
						this.txtDate.Text=Session["Date"].ToString();
						//删除ViewState中的特殊标记
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null; 

						break;



					default:
						break;

				}
			}	
			else //弹出模式窗体
			{
				switch(Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"comeinuntread_main_topEdit");
						//用来区别弹出窗体的种类
						this.ViewState["KindCommon"]="初期日期";
						break;

					default:
						break;

				}
			}
			//为了防止页面的刷新操作
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			//页面保存操作
			if(Session["Event"]!=null)
			{	
				switch(Session["Event"].ToString())
				{
					case "EditSave":

						if(this.EditSave()==0)
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].comeinuntread_main_downEdit");
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].comeinuntread_top");
							break;
						}

						break;


					default:
						break;
				}

			}
		}

		/// <summary>
		/// If no header row matches, the boxes keep their markup values. txtPrefix is never filled
		/// here, so strMatter[0] later carries whatever text that box holds.
		/// </summary>
		private void ControlInit(string strID)
		{
			string strSQL="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,"
				+"供应商名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  "
				+" 基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6102' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DBZenberiaUtil = new DBZenberia();
			if(DBZenberiaUtil.ExecuteSelectCommand(strSQL,"仓储库存_业务主表") <1)
			{
				return ;
			}
			//主表DataTable
			System.Data.DataTable DT=DBZenberiaUtil.theDataSet.Tables["仓储库存_业务主表"];
			//单据编号
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			//单据日期
			this.txtDate.Text =DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			//供应厂商
			this.txtManufacturer.Text =DT.Rows[0]["业务单位"].ToString() +"."+ DT.Rows[0]["供应商名称"].ToString();
			//退料状态，为中文显示
			this.txtState.Text="OP.未改库存";


		}

		/// <summary>
		/// Only the date is validated; the number and supplier are passed through as displayed.
		/// Returns 0 on success, -1 after an alert.
		/// </summary>
		private int EditSave()
		{
			//这是时间格式判断
			if(this.txtDate.Text=="")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(this.txtDate.Text );
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return -1;
			}
			

			string [] strMatter =new string[4];
			strMatter[0]= this.txtPrefix.Text;
			strMatter[1]=this.txtNumber.Text;
			strMatter[2]=this.txtDate.Text ;
			
			if(txtManufacturer.Text.IndexOf(".")==-1)
				strMatter[3]=this.txtManufacturer.Text ;
			else
				strMatter[3]=this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."));

			Session["strMatter"]=strMatter;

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
			this.PreRender += new System.EventHandler(this.comeinuntread_main_topEdit_PreRender);

		}
		#endregion

		private void comeinuntread_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			//此处展现一个js的功能，用来找到当前由此页面引申出来的窗体的用户数据提交
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
