/*
 * Header form for editing an existing stock-in document with business code 7101. On first load
 * Control_Init fills the boxes from the document named by the strNumber query value. Only the date
 * can be changed, through a two-postback calendar dialog round trip using ViewState KindCommon and
 * Session Date. When Session Event is EditSave, EditSave checks the date and stores the header in
 * Session strMatter before the lower frame's edit form is submitted; on failure Event becomes
 * EditSaveMiss and the top frame's form is submitted instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient;
namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_main_top 的摘要说明。
	/// </summary>
	public class completehave_main_topEdit : System.Web.UI.Page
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
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack) //第一次载入网页的时候
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);	
				}
			}
		
			//返回的数据
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						// Clearing both values ends the round trip so the dialog result is copied
						// only once.
						Session["Date"]=null;
						break;
					default:
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null )
			{
				switch(Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"completehave_main_topEdit");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					default:
						break;
				}
			}
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			//工具条事件处理
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						if(EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completehave_main_downEdit");
							return;
						}
						else
						{
							Session["Event"]="EditSaveMiss";
						}
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completehave_top");
						break;

					default:
						break;
				}
			}
		}

		private void Control_Init(string strID)
		{
			// Reads the document's master row together with its department name; the left join
			// keeps the row when the business unit has no department entry, leaving the name
			// empty.
			string strSQL="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7101' and  单据编号='" + strID.Replace("'","''") + "'" ;
			DBZenberia dbConn=new DBZenberia();
			// No matching document leaves every box empty.
			if(dbConn.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")<1)
			{
				return;
			}
			DataTable dtInfo=dbConn.theDataSet.Tables["仓储库存_业务主表"];	
			txtNumber.Text=dtInfo.Rows[0]["单据编号"].ToString();
			// Keeps only the text before the first space, dropping the time part of the stored
			// date.
			txtDate.Text=dtInfo.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Stored as unit code, a dot, then department name; EditSave cuts it back to the code
			// before the first dot.
			txtManufacturer.Text=dtInfo.Rows[0]["业务单位"].ToString() + "." + dtInfo.Rows[0]["部门名称"].ToString();
			// Only OP and CL are mapped, so any other state leaves the box empty.
			if(dtInfo.Rows[0]["状态"].ToString()=="OP")
			{
				txtState.Text="OP.未改库存";
			}
			if(dtInfo.Rows[0]["状态"].ToString()== "CL")
			{
				txtState.Text="CL.已改库存";
			}
		}
		int  EditSave()
		{
			if( txtDate.Text == "" )
			{
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1;
			}

			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}

			// txtPrefix is never filled on this page, so slot 0 carries whatever that box posts
			// back; the slots hold prefix, number, date and business unit code.
			string[] strMatter={txtPrefix.Text,txtNumber.Text,txtDate.Text,(txtManufacturer.Text.IndexOf(".")==-1)?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))};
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
			this.PreRender += new System.EventHandler(this.completehave_main_topEdit_PreRender);

		}
		#endregion

		private void completehave_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);			
		}



	}
}
