/*
 * Edits the header of an existing receiving document, chosen by the strNumber query value. On
 * first load ControlInit fills the boxes from the stored header. Double-clicking a date box posts
 * a kind in HiddenCommon, which is kept in ViewState while a calendar dialog opens. On a later
 * post the date in Session["Date"] is copied into the matching box. When Session["Event"] is
 * "EditSave", EditSave checks the dates, puts six header values in Session["strMatter"] and
 * submits the lower frame, or the failure is reported to the top frame.
 */
using System;
namespace brametra.inventory.Purchase
{
	/// <summary>
	/// directtext_main_topEdit 的摘要说明。
	/// </summary>
	public class directtext_main_topEdit : System.Web.UI.Page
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
 
		#region 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检验登陆////////////////////////////////////////
			if(Session["uid"]==null||Session["uid"].ToString()=="")			
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
		 		
			}
			// 如在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
                //为ajax控件赋初始值
                txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
                txtBillDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('发票日期');");

				//表头编号初始化
                if(Request.QueryString["strNumber"]!=null&&Request.QueryString["strNumber"]!="")
				{
					// Without strNumber, the boxes keep their empty state.
					ControlInit(Request.QueryString["strNumber"]);
				}
			}

            //处理ScriptManager返回---------------
            if(this.ViewState["KindCommon"]!=null && Session["Date"]!=null)
            {
                switch (this.ViewState["KindCommon"].ToString())
                {  
                    case "初期日期":
                        txtDate.Text=Session["Date"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    case "发票日期":
                        txtBillDate.Text=Session["Date"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    default:
                        break;
                }
            }
            else if(Request["HiddenCommon"]!=null)
            {
               
                switch (Request["HiddenCommon"])
                {
                    case "初期日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"directtext_main_topEdit");
                        this.ViewState["KindCommon"]="初期日期";    //先保存再用，否则不能存入ViewState，不能保存状态
                        break;
                    case "发票日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"directtext_main_topEdit");
                        this.ViewState["KindCommon"]="发票日期";
                        break;
                    default:
                        break;
                }
            }
            // Blanks HiddenCommon in the browser so the same kind is not handled again on the next
            // post.
            JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

            //////////////////////////////////////////
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
                        // Success submits the lower frame's form. Failure sets EditSaveMiss and
                        // submits the top frame's form instead.
                        if(EditSave()==0)
    						JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directtext_main_downEdit");
                        else
                        {
                            Session["Event"]="EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].directtext_top");

                        }
						break;
					default:
						break;
				}
			}
		}
		#endregion
		#region 私有方法
		private void ControlInit(string strID)
		{//含有datagrid的页面必须调用此函数。
			string strSql;
			// Reads one header row for business code '6301' and the given number. The left joins
			// keep the row when the supplier or the lines are missing, and the invoice fields come
			// from whichever joined line top 1 returns.
			strSql="Select top 1  仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态,"
				+"      仓储库存_业务子表.发票号码, 仓储库存_业务子表.发票日期"
				+" from  仓储库存_业务主表"
				+" left OUTER JOIN  基础信息_供应商档案  on  仓储库存_业务主表.业务单位=基础信息_供应商档案.供应商编号"
				+"  left OUTER JOIN   仓储库存_业务子表  on (仓储库存_业务子表.业务编号=仓储库存_业务主表.业务编号 and   仓储库存_业务子表.单据编号=仓储库存_业务主表.单据编号 ) "
				+" where 仓储库存_业务主表.业务编号='6301' and  仓储库存_业务主表.单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// If no document matches, every box keeps its value.
			if(DB.ExecuteSelectCommand(strSql,"仓储库存_业务主表")<1)
				return;
			System.Data.DataTable DT=DB.theDataSet.Tables["仓储库存_业务主表"];
			txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Keeps the text before the first space, dropping any time part of the stored date.
			txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(new Char [] {' '})[0];
			// Shown as code.name, so EditSave can split the code back out at the first dot.
			txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+DT.Rows[0]["供应商名称"].ToString();

			// Only OP and CL are mapped; any other status leaves txtState unchanged.
			if(DT.Rows[0]["状态"].ToString()=="OP")
				txtState.Text="OP.未改库存";
			if(DT.Rows[0]["状态"].ToString()=="CL")
				txtState.Text="CL.已改库存";
			txtBillNumber.Text=DT.Rows[0]["发票号码"].ToString();
			txtBillDate.Text=DT.Rows[0]["发票日期"].ToString().Split(new Char [] {' '})[0];

		}
		/// <summary>
		/// Unlike AddSave, this does no number checks. txtPrefix is never filled by ControlInit, so
		/// strMatter[0] carries whatever the prefix box holds.
		/// </summary>
		private int EditSave()
		{
			//检查主数据表的合法性
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return -1;
			}
			//检查发票日期合法性
			if(txtBillDate.Text!="")
			{
				try
				{
					Convert.ToDateTime(txtBillDate.Text);
				}
				catch
				{
					// An unparseable invoice date is blanked and reported, but the save still
					// returns 0 with it empty.
					txtBillDate.Text="";
					JSUtil.Alert(this,"你输入的发票日期类型出错！");
				}
			}
			string [] strMatter=new string[6];
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
			strMatter[3]=txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."));
			strMatter[4]=txtBillNumber.Text.Length>12?txtBillNumber.Text.Substring(0,12):txtBillNumber.Text;
			strMatter[5]=txtBillDate.Text;
			Session["strMatter"]=strMatter;


			return 0;
		}

        #endregion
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
            this.PreRender+=new EventHandler(directtext_main_topEdit_PreRender);
        }
        #endregion

        private void directtext_main_topEdit_PreRender(object sender, EventArgs e)
        {

            // Writes the posted HiddenCommon value back as a hidden field, so the field exists for
            // the clearing script in Page_Load.
            this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

        }
	}
}
