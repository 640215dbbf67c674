/*
 * Header frame for editing an existing ADJI adjustment document. On first load it fills number,
 * date and state from the main table for the number in the query string. It runs the date picker
 * in the same two-request round trip as the add page, through ViewState["KindCommon"] and
 * Session["Date"]. On the EditSave event it checks the date, puts prefix, number and date into
 * Session["strMatter"] and submits the lower frame's edit form; on failure it submits the top
 * frame with EditSaveMiss.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_main_topEdit 的摘要说明。
	/// </summary>
	public class adjustamount_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('单据日期');");
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}

			}
			// "单据日期" ends with 日期, so the Date session key is tested; it is the only kind this
			// page handles.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
                    case "单据日期":
                        txtDate.Text=Session["Date"].ToString();
                        ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
                    case "单据日期":
                        JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"adjustamount_main_topEdit");
                        ViewState["KindCommon"]="单据日期";
                        break;
				}

			}
			// Empties the hidden field in the browser so the dialog is not opened again on the
			// next postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						if(EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustamount_main_downEdit");
						}
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].adjustamount_top");
						}
						break;
				}
			}

		}

		private void Control_Init(string strID)
		{
			string strCmd=@"Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态 from  仓储库存_业务主表 where 业务编号='ADJI' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia dbZenberia=new DBZenberia();
			// Fewer than one row leaves the boxes as the markup sets them.
			if(dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")<1)
			{
				return;
			}
			DataTable DT=dbZenberia.theDataSet.Tables["仓储库存_业务主表"];

			txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Keeps the text before the first space, dropping a time part that follows the date.
			txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			
			// Only OP and CL are mapped; any other status leaves the state box unchanged.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				txtState.Text="CL.已改库存";
			}
		}
		private int EditSave()
		{
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this, "入库日期不能为空，请填写！");
				return -1;
			}
			try
			{
				System.Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
				return -1;
			}

			string[] strMatter=new string[3];
			// Control_Init never fills the prefix box, so its posted text is passed as it stands.
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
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
			this.PreRender += new System.EventHandler(this.adjustamount_main_topEdit_PreRender);

		}
		#endregion

		private void adjustamount_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers the posted HiddenCommon value so the hidden field renders on each
			// request.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
