/*
 * Edits the header of an existing document in the top frame. On the first request ControlInit
 * loads the document named by strNumber in the query string and fills the boxes. Dialogs for the
 * two dates and the supplier work as on the add page: HiddenCommon opens one and records its kind
 * in ViewState, and a later request copies the value left in Session into the box. When
 * Session["Event"] is "EditSave", EditSave validates the fields and stores them in
 * Session["strMatter"]. The lower frame's form is then submitted, or on failure the top frame's
 * with "EditSaveMiss".
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient;
namespace brametra.inventory.Purchase
{
	/// <summary>
    /// 采购入库上边的编辑（写法同 directincome_main_topEdit）
	/// </summary>
	public class purchaseincome_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtBillDate;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtBillNumber;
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置初始化页的用户代码
			if ( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				// Without a signed-in user id the request goes to the login page and stops here.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!Page.IsPostBack)
			{
				//弹出框内容控制
                txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('初期日期');");
                txtManufacturer.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('供应厂商');");
                txtBillDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('发票日期');");

                // Without a document number the boxes keep their markup values.
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    ControlInit(Request.QueryString["strNumber"]);
                }
			}
			
			//从弹出框接受返回值
			if(this.ViewState["KindCommon"] != null && this.Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// Reached only when the kind's Session key holds a value: "Date" for the two 日期
				// kinds, "thingNumber" for 供应厂商.
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "初期日期":
						this.txtDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "发票日期":
						this.txtBillDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "供应厂商":
						this.txtManufacturer.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}
			}
			else if( Request["HiddenCommon"] != null )
			{
				switch( Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250, "purchaseincome_main_topEdit");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					case "发票日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "purchaseincome_main_topEdit");
						this.ViewState["KindCommon"] = "发票日期";
						break;
					case "供应厂商":
						JSUtil.OpenDialog(this, "provider_choose.aspx", 320, 540, "purchaseincome_main_topEdit");
						this.ViewState["KindCommon"] = "供应厂商";
						break;
				}
			}
			// Empties HiddenCommon in the browser so the next postback does not reopen the same
			// dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			
			if( Session["Event"] != null )
			{
				switch(this.Session["Event"].ToString())
				{
					case "EditSave":
						if( EditSave() == 0 )
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseincome_main_downEdit");
						else
						{
							Session["Event"] = "EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchaseincome_top");
						}
						break;
				}
			}
		}

		//初始化
		private void ControlInit(string strID)
		{
			// With top 1 over the join to the detail table, invoice number and date come from a
			// single detail row. With no detail rows they come back null and show as empty text.
			string szSelect = @"Select top 1  仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态, 
							 仓储库存_业务子表.发票号码, 仓储库存_业务子表.发票日期 
							 from  仓储库存_业务主表 
							 left OUTER JOIN  基础信息_供应商档案  on  仓储库存_业务主表.业务单位=基础信息_供应商档案.供应商编号
							 left OUTER JOIN   仓储库存_业务子表  on (仓储库存_业务子表.业务编号=仓储库存_业务主表.业务编号 and 
							 仓储库存_业务子表.单据编号=仓储库存_业务主表.单据编号 )
							 where 仓储库存_业务主表.业务编号='6302' and  仓储库存_业务主表.单据编号='"+strID.Replace("'", "''")+"'";
			DBZenberia myData = new DBZenberia();
			// An unknown number leaves all boxes unchanged.
			if( myData.ExecuteSelectCommand(szSelect,"仓储库存_业务主表") < 1)
			{
				return;
			}
			DataTable dt = myData.theDataSet.Tables["仓储库存_业务主表"];
			this.txtNumber.Text = dt.Rows[0]["单据编号"].ToString();
			// Keeps the text before the first space, which drops the time part of the date; an
			// empty value stays empty.
			this.txtDate.Text = dt.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Built as code.name, the form txtManufacturer_TextChanged produces, so the check in
			// EditSave leaves it as it is.
			this.txtManufacturer.Text = dt.Rows[0]["业务单位"].ToString() + "." + dt.Rows[0]["供应商名称"].ToString();
			// Only OP and CL are mapped; any other state leaves txtState unchanged.
			if( dt.Rows[0]["状态"].ToString() == "OP")
			{
				this.txtState.Text = "OP.未改库存";
			}
			if ( dt.Rows[0]["状态"].ToString() == "CL")
			{
				this.txtState.Text = "CL.已改库存";
			}

			this.txtBillNumber.Text = dt.Rows[0]["发票号码"].ToString();
			this.txtBillDate.Text = dt.Rows[0]["发票日期"].ToString().Split(' ')[0];
		}

		//编辑保存
		private int EditSave()
		{
			//判断必须输入项
			if( txtDate.Text == "")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(this.txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return -1;
			}
			
			// An empty invoice date is allowed. An unreadable one is cleared with an alert but
			// does not stop the save.
			if( txtBillDate.Text != "" )
			{
				try
				{
					Convert.ToDateTime(this.txtBillDate.Text);
				}
				catch
				{
					txtBillDate.Text = "";
					JSUtil.Alert(this,"你输入的发票日期类型出错！");
				}
			}

			// Checks the supplier code and appends its name. An unknown code clears the box and
			// stops the save below.
			txtManufacturer_TextChanged(null,null);
			if( txtManufacturer.Text == "" )
			{
				JSUtil.Alert(this,"供应厂商不能为空，请输入！");
				return -1;
			}

            // txtNumber goes into entry 1 as loaded, without the existence and length checks that
            // AddSave makes.
            String[] strMatter = new String[6];
            strMatter[0] = txtPrefix.Text;
			strMatter[1] = this.txtNumber.Text;
			strMatter[2] = this.txtDate.Text;
			// Keeps only the supplier code before the first '.'.
			strMatter[3] = this.txtManufacturer.Text.IndexOf(".")==-1 ? this.txtManufacturer.Text : this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."));
			// Invoice numbers longer than 12 characters are cut to their first 12.
			strMatter[4] = this.txtBillNumber.Text.Length > 12 ? this.txtBillNumber.Text.Substring(0,12) : this.txtBillNumber.Text;
			strMatter[5] = this.txtBillDate.Text;
		
            //加入到Session变量中
			Session["strMatter"] = strMatter;
			return 0;
		}

		private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
		{
			if( this.txtManufacturer.Text != "" )
			{
				string szSelect;
				// Looks up only the part before the first '.', so "A01" and "A01.xyz" both check
				// code A01.
				szSelect = "select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='" + (this.txtManufacturer.Text.IndexOf(".")==-1 ? this.txtManufacturer.Text : this.txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))).Replace("'", "''") + "'"; 
				DBZenberia myData = new DBZenberia();
				if( myData.ExecuteSelectCommand(szSelect,"基础信息_供应商档案") < 1)
				{
					JSUtil.Alert(this,"你输入的供应商编号不存在，请重新输入！");
					this.txtManufacturer.Text = "";
					return;
				}
				// A bare code gets "." and the name appended. Text already holding a '.' is left
				// as typed.
				if( this.txtManufacturer.Text.IndexOf(".")==-1 )
					this.txtManufacturer.Text += "." + myData.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches only Load and PreRender here. Unlike the add page no
		/// TextChanged handler is attached, so the supplier is checked only inside EditSave.
		/// </summary>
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
            this.PreRender += new System.EventHandler(this.purchaseincome_main_topEdit_PreRender);
        }
		#endregion

        private void purchaseincome_main_topEdit_PreRender(object sender, System.EventArgs e)
        {            //在窗体呈现前，注册隐藏值
            // Renders HiddenCommon on every page, carrying the posted value, so the client script
            // has a field to write into.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

    }
}
