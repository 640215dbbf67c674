/*
 * Header frame for editing an existing document. On first load, Control_Init reads the number,
 * date, supplier and status by the strNumber query string. On save, EditSave checks the date and
 * passes the header to the detail frame through Session["strMatter"]. Only the date has a dialog;
 * its round trip keeps the kind in ViewState["KindCommon"], the picked value in Session["Date"]
 * and the request in the HiddenCommon field. A request without a session uid goes to the login
 * page first, and the number and prefix are not checked here.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	using System.Security.Principal;
	using System.Security;

	public class purchaseuntread_main_topEdit : System.Web.UI.Page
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!this.IsPostBack)
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');"); 
				// Without a strNumber value, nothing is loaded into the boxes.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="" )
				{
					Control_Init(Request.QueryString["strNumber"]) ;
				}			
			}


			// Only the date dialog exists on this page, so only Session["Date"] signals a returned
			// value, and only with KindCommon set by it.
			if (ViewState["KindCommon"]!=null && Session["Date"]!=null)            //对话框自动回车时，弹出对应小窗口的回车
			{
				switch (ViewState["KindCommon"].ToString())
				{
						case "初期日期":
						// Clearing both the kind and the Session date makes the picked date apply
						// only once.
						txtDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"] = null;				
						Session["Date"]=null;
						break;
				}
			}
			else if ( Request["HiddenCommon"]!=null)              //对话框双击时，
			{

				switch (Request["HiddenCommon"])
				{

						case "初期日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchaseuntread_main_topEdit");
						ViewState["KindCommon"] = "初期日期";
						break;
				}

				
			}
			// Clears the field on the client each request so that a later postback does not reopen
			// the date dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");




			// On success, the form in frame_main_down is submitted. On failure, the event becomes
			// EditSaveMiss and the form in frame_top is submitted.
			if (Session["Event"]!=null )
			{
				switch (Session["Event"].ToString())
				{
					case "EditSave" :
						if( EditSave()==0)
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchaseuntread_main_downEdit") ;
						else
						{
							Session["Event"] = "EditSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].purchaseuntread_top") ;
						}
						break;

				}
			
			}
		}

		/// <summary>
		/// The left join keeps the document even when no supplier record matches; the name is then
		/// empty and the text ends with a dot. An iResult below 1 means no row was found, and the
		/// boxes are left unfilled.
		/// </summary>
		private void Control_Init(string strID)
		{
			string strSqlCommand="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6303' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia objDBZenberia =new DBZenberia() ;
			int iResult=objDBZenberia.ExecuteSelectCommand(strSqlCommand, "仓储库存_业务主表") ;
			if(iResult<1)
			{
				return;
			}
			DataTable DT=objDBZenberia.theDataSet.Tables["仓储库存_业务主表"];
			System.Data.DataRow DR=DT.Rows[0];

			txtNumber.Text=DR["单据编号"].ToString() ;  
			// Keeps the text before the first space of the DateTime value, which is the date
			// without the time, in the server culture's format.
			txtDate.Text=DR["单据日期"].ToString().Split(' ')[0];
			txtManufacturer.Text=DR["业务单位"].ToString()+"."+DR["供应商名称"].ToString() ;

			// Only OP and CL map to a status text; any other value leaves txtState unchanged.
			if(DR["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(DR["状态"].ToString()=="CL")
			{
				txtState.Text="CL.已改库存";
			}
		}

		/// <summary>
		/// Only the date is validated; the number and supplier go into the array as they stand.
		/// strMatter[0] comes from txtPrefix, which Control_Init does not fill.
		/// </summary>
		private int EditSave()                                                    // 保存Session中的单据信息,显示时使用该信息做为新增的初始值
		{
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this, "收料日期不能为空，请填写！");
				return -1 ;
			}
			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的收料日期类型出错，请重新输入！");
				return -1 ;
			}
			string[] strMatter = new string[4];
			strMatter[0]=txtPrefix.Text ;                                                                                           // 前缀
			strMatter[1]=txtNumber.Text ;                                                                                           // 流水号
			strMatter[2]=txtDate.Text ;                                                                                             // 业务日期
			// Undoes the "code.name" format that Control_Init writes, so "S001.name" gives "S001".
			strMatter[3]=(txtManufacturer.Text.IndexOf(".")==-1 ? txtManufacturer.Text:txtManufacturer.Text.Substring(0 , txtManufacturer.Text.IndexOf(".") )) ;       // 业务单位的编号
			Session["strMatter"] = strMatter ;                                                                                      // 共享，传入子表 明细表。

			return 0;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.purchaseuntread_main_topEdit_PreRender);

		}
		#endregion

		private void purchaseuntread_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Registers HiddenCommon with its posted value on every render, so the field exists
			// for the client block and the next postback.
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]) ;
		}
		


	

	}
}
