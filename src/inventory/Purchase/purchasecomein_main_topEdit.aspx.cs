/*
 * Edits the header of an existing 6101 document, loaded by the strNumber query value; the number
 * is shown but is neither checked nor changed here. The date and supplier boxes use the same
 * two-postback dialog exchange as the add page: a double-click opens the calendar or the supplier
 * chooser and records the kind in ViewState, and the next postback copies the Session result into
 * the box. When Event is EditSave and the date parses, the header values go to
 * Session["strMatter"] and the detail frame's form is submitted. Otherwise the top toolbar is
 * resubmitted with EditSaveMiss.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasecomein_main_topEdit 的摘要说明。
	/// </summary>
	public class purchasecomein_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtManufacturer;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null ||  Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");	
				Response.End();
			}
			if (!Page.IsPostBack)
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('供应厂商');");

				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					// Without strNumber nothing is loaded, and the boxes keep their markup values.
					ControlInit( Request.QueryString["strNumber"] );
				}
			}

			// Kinds ending in 日期 take Session["Date"], and the supplier takes
			// Session["thingNumber"]. The kind and the session value are cleared once copied.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "初期日期":
						this.txtDate.Text = Session["Date"].ToString();

						//全局变量清空
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "供应厂商":
						this.txtManufacturer.Text = Session["thingNumber"].ToString();

						//全局变量清空
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if (Request["HiddenCommon"] != null)
			{
				switch (Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchasecomein_main_topEdit");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					case "供应厂商":
						// The supplier chooser is opened with this page as its target, and the
						// kind is recorded so the next postback knows which box to fill.
						JSUtil.OpenDialog(this,"provider_choose.aspx",320,540,"purchasecomein_main_topEdit");
						this.ViewState["KindCommon"] = "供应厂商";
						break;
				}
			}

			// The hidden field is blanked on the client so the next postback does not reopen the
			// dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":            
						if (EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasecomein_main_downEdit");
						}
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchasecomein_top");
						}
						break;
					default:
						break;
				}
			}
		}

		//页面控件的初始化
		private void ControlInit(string strID)
		{
			// The left join keeps the document when its supplier code has no record; the supplier
			// name is then empty.
			string str="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,供应商名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6101' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia mydb= new DBZenberia();
			if(mydb.ExecuteSelectCommand(str,"仓储库存_业务主表")<1) {return;}

			DataTable DT=mydb.theDataSet.Tables["仓储库存_业务主表"];
			
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			this.txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Shown as code.name; EditSave keeps only the text before the first dot.
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+DT.Rows[0]["供应商名称"].ToString();
			// The state box is always set to OP here, whatever the stored status.
			this.txtState.Text="OP.未改库存";

		}

		//修改保存过程
		int EditSave()
		{
			//收料日期
			if(this.txtDate.Text == "")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			else
			{
				try
				{
					// Only parsing is checked; the date text is passed on as typed.
					Convert.ToDateTime(this.txtDate.Text); 
				}
				catch
				{
					JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
					return -1;
				}
			}

			//保存数据
			Session["strMatter"] = new string[4]{this.txtPrefix.Text.ToString(),this.txtNumber.Text.ToString(),this.txtDate.Text.ToString(),this.txtManufacturer.Text.IndexOf(".")==-1?this.txtManufacturer.Text:this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."))};
			
			// strMatter holds the same four entries as on the add page: prefix, number, date and
			// supplier code. ControlInit does not fill the prefix box.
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
			this.PreRender += new System.EventHandler(this.purchasecomein_main_topEdit_PreRender);

		}
		#endregion

		private void purchasecomein_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with its posted value, so the field is present for the
			// client script on each render.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
