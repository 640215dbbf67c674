/*
 * Edits the header of an existing business-8102 document. First load reads number, date, supplier
 * and state by the strNumber in the query string. Only the date can be picked from a dialog, using
 * the same HiddenCommon, KindCommon and Session["Date"] handshake as the add page. When
 * Session["Event"] is "EditSave", EditSave checks the date, stores the header in
 * Session["strMatter"] and submits the lower frame's edit form. On failure the event becomes
 * "EditSaveMiss" and the top frame's form is submitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Production
{
	/// <summary>
	/// untreadnothing_main_topEdit: the header of 退料单(无订单), written after createhaveuntread_main_topEdit (the same business 8102 and the same strMatter).
	/// </summary>
	public class untreadnothing_main_topEdit : Page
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
		{// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!IsPostBack)
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");

				// Without a strNumber the boxes stay empty.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
			// A dialog date is taken only while KindCommon is set and Session holds a date; both
			// are cleared after use.
			if(ViewState["KindCommon"]!=null && Session["Date"] !=null )
			{

				// KindCommon is set only when the dialog is opened. A Session date without it
				// is not taken for a return.
				switch(ViewState["KindCommon"].ToString() )
				{

					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						//清空值
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"untreadnothing_main_topEdit");
						ViewState["KindCommon"]="初期日期";
						break;						
				}
			}
			// HiddenCommon is emptied on the client so the next postback does not reopen the
			// calendar.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");





			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "EditSave":
						// 调用EditSave方法，进行保存操作
						if(EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadnothing_main_downEdit");
						}
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadnothing_top");		
						}
						break;
				} 
			}
		}


		private void Control_Init(string strID)
		{		
			string strSQL="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,仓储库存_业务主表.状态 from  仓储库存_业务主表  where 业务编号='8102' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			// When the select reports no row, the boxes are left unchanged.
			if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")<1)
				return;
			DataTable DT=db.theDataSet.Tables["仓储库存_业务主表"];
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Only the text before the first space is kept, which drops a time part from the
			// stored date.
			this.txtDate.Text =DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString();

			// Only the codes OP and CL are mapped; any other state leaves txtState empty.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				this.txtState.Text="OP.未改库存";
			}
			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				this.txtState.Text="CL.已改库存";
			}
		}

		#region		"保存安全"
		private int EditSave()
		{
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"领料日期不能为空，请填写！"); 
				return -1;
			}
			try
			{
				System.Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的领料日期类型出错，请重新输入！"); 
				return -1;
			}
            // Same order as the add page: prefix, number, date, supplier. This page does not fill
            // txtPrefix, so [0] is whatever that box posts.
            string[] strMatter = { txtPrefix.Text, txtNumber.Text, txtDate.Text, txtManufacturer.Text };
            Session["strMatter"] = strMatter;
            return 0;
		}
		#endregion
		#region Web Form 设计器生成的代码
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
			this.PreRender += new System.EventHandler(this.untreadnothing_main_topEdit_PreRender);

		}
		#endregion

		//保持客户端状态
		private void untreadnothing_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Registers HiddenCommon again with the posted value, so the client script can keep
			// using it.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
