/*
 * Edits the header of one batch-number remark record in the main top frame. The first request
 * loads the record named by the strNumber key. A pick takes two requests: a posted HiddenCommon
 * value opens a dialog and stores the pick kind in ViewState["KindCommon"], and a later request
 * copies Session["Date"] or Session["thingNumber"] into the matching box. When Session["Event"] is
 * "EditSave", the dates are checked, the key fields are put in Session and the down edit frame is
 * submitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.other
{
	/// <summary>
	/// productionno_main_topEdit的摘要说明。
	/// </summary>
	public class productionno_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtStockRow;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtStockNumber;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtGoods;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtCheckDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtCheckRow;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCheckNumber;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtHaveDate;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label1;
	
		/// <summary>
		/// The pick branch runs before the save branch, so a picked date is already in txtHaveDate
		/// when CheckFull validates it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}

				this.txtRemark.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('备注')");
				this.txtHaveDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('有效日期')");
			}

			// A kind ending in "日期" waits for Session["Date"] and any other kind waits for
			// Session["thingNumber"]. Until that value exists, the kind stays in ViewState across
			// postbacks.
			if(ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "备注":
						txtRemark.Text = Session["thingNumber"].ToString();
						// Resolves the picked code the same way as a typed change, then clears
						// both state entries so the pick is applied once.
						txtRemark_TextChanged(null,null);
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					
					case "有效日期":
						this.txtHaveDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"]  = null;
						break;
				
				
				}

			}
			else if(Request["HiddenCommon"] != null)
			{
				// Reached only when no pick is pending; the stored kind tells a later request
				// which box to fill.
				switch(Request["HiddenCommon"])
				{
					case "有效日期":

						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300,
							250, "productionno_main_topEdit");
						ViewState["KindCommon"] = "有效日期";
						break;

					case "备注":
						JSUtil.OpenDialog(this, "remark_choose.aspx", 280, 480,
							"productionno_main_topEdit");
						ViewState["KindCommon"] = "备注";
						break;
				}
			}
			if(Session["Event"] != null && Session["Event"].ToString() == "EditSave")
			{

				// CheckFull has already alerted and cleared Session["Event"]; "EditSaveMiss" makes
				// the submitted toolbar frame show its edit toolbar again.
				if( CheckFull() == -1 )
				{
					Session["Event"] = "EditSaveMiss";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productionno_top");
					return;
				}
				Session["strMatter"] = this.txtHaveDate.Text;
				// The parts are joined with ① in the order Control_Init splits strNumber, and
				// txtGoods keeps only the code before its first ".", so "A01.Bolt" becomes "A01".
				Session["strOtherMatter"] = this.txtCheckNumber.Text + "①" + this.txtCheckRow.Text + "①" +
					(this.txtGoods.Text.IndexOf(".") == -1 ? this.txtGoods.Text : 
					this.txtGoods.Text.Substring(0,this.txtGoods.Text.IndexOf("."))) + "①" + this.txtGroup.Text;
				//用来判断是否需要更新
				if(Request["HiddenChange"] == null || Request["HiddenChange"] != "Yes")
				{
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].productionno_main_downEdit");
						
				}
			}
		}

		/// <summary>
		/// Returns -1 after an alert, or 0 otherwise. An empty txtHaveDate passes unchecked; a
		/// valid one is rewritten in short date form and compared only when txtCheckDate is filled.
		/// Equal dates pass, while a check date one day later fails.
		/// </summary>
		private int CheckFull()
		{
			if(this.txtHaveDate.Text.Trim() != "")
			{
				DateTime dt1;
				try
				{
					dt1 = DateTime.Parse(this.txtHaveDate.Text);

				}
				catch
				{
					Session["Event"] = null;
					JSUtil.Alert(this,"有效日期类型出错！");
					return -1;
				}
				this.txtHaveDate.Text = dt1.ToShortDateString();
				if(this.txtCheckDate.Text.Trim() != "")
				{
					DateTime dt2;
					try
					{
						dt2 = DateTime.Parse(this.txtCheckDate.Text);

					}
					catch
					{
						Session["Event"] = null;
						JSUtil.Alert(this,"有效日期类型出错！");
						return -1;
					}
					if( dt2 > dt1)
					{
						Session["Event"] = null;
						JSUtil.Alert(this,"有效日期不能小于验收日期！");
						return -1;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Doubles each single quote so a value fits inside the quoted literals of the queries,
		/// e.g. O'Neil becomes O''Neil; null gives an empty string.
		/// </summary>
		private static string SqlText(string strValue)
		{
			return strValue == null ? "" : strValue.Replace("'", "''");
		}

		/// <summary>
		/// strID needs at least four ①-separated parts (check number, check row, material code,
		/// batch number), which fill the placeholders in that order. With no matching row, the
		/// boxes keep their markup values.
		/// </summary>
		private void Control_Init(string strID)
		{
			string [] strTemp = strID.Split('①');
			string strsql = @"Select p.验收单号,p.验收单行号 ,p.物料编号 ,
物料名称 = (select 物料名称 from  物料档案_基本档案  where  物料档案_基本档案.物料编号 = p.物料编号 ) ,p.批次编号 ,p.验收日期,p.有效日期,p.供应商编号, 
供应商名称 = (select 供应商名称  from  基础信息_供应商档案  where 基础信息_供应商档案.供应商编号 =  p.供应商编号 ),p.采购订单号 ,p.采购订单行号,
备注说明 = ( select  说明 from  基础信息_备注主表 where 基础信息_备注主表.组群码 = p.验收单号) 
from  仓储库存_批号备注主表  p where  p.编号类型 = 'M' 
and  p.验收单号 = '{0}' 
and  p.验收单行号 = '{1}' 
and  p.物料编号 = '{2}' and  p.批次编号 = '{3}'";

			strsql = string.Format(strsql, SqlText(strTemp[0]),SqlText(strTemp[1]),SqlText(strTemp[2]),SqlText(strTemp[3]));
			DBZenberia db = new DBZenberia();
			if(db.ExecuteSelectCommand(strsql, "仓储库存_批号备注主表") > 0)
			{
				DataTable dt = db.theDataSet.Tables["仓储库存_批号备注主表"];
				this.txtCheckNumber.Text = dt.Rows[0]["验收单号"].ToString();
				this.txtCheckRow.Text = dt.Rows[0]["验收单行号"].ToString();
				this.txtCheckDate.Text = dt.Rows[0]["验收日期"].ToString().Split(' ')[0];
				// Shown as code "." name, the form that the save step cuts back at the first ".".
				this.txtGoods.Text = dt.Rows[0]["物料编号"].ToString().Trim() + "." + dt.Rows[0]["物料名称"].ToString();
				this.txtGroup.Text = dt.Rows[0]["批次编号"].ToString();
				this.txtHaveDate.Text = dt.Rows[0]["有效日期"].ToString().Split(' ')[0];
				this.txtProvider.Text = dt.Rows[0]["供应商编号"].ToString().Trim() + "." + dt.Rows[0]["供应商名称"].ToString();
				this.txtStockNumber.Text = dt.Rows[0]["采购订单号"].ToString();
				this.txtStockRow.Text = dt.Rows[0]["采购订单行号"].ToString();
				// A blank description leaves the box empty. Otherwise it shows the check number,
				// which the subquery matches as group code, then "." and the description.
				this.txtRemark.Text = dt.Rows[0]["备注说明"].ToString().Trim() == "" ? "" :
					dt.Rows[0]["验收单号"].ToString() + "." + dt.Rows[0]["备注说明"].ToString();

			}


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
			this.txtRemark.TextChanged += new System.EventHandler(this.txtRemark_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.productionno_main_topEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Also called from Page_Load with null arguments after a pick. The text is cut at the
		/// first "." to get the group code, so "G1.old" gives "G1". A hit reloads the down frame
		/// with that code and shows code.description; a miss clears the box and alerts.
		/// </summary>
		private void txtRemark_TextChanged(object sender, System.EventArgs e)
		{
			if(!( txtRemark.Text.Trim() == "" ))
			{
				this.txtRemark.Text = this.txtRemark.Text.IndexOf(".") == -1 ? this.txtRemark.Text : 
					this.txtRemark.Text.Substring(0,this.txtRemark.Text.IndexOf("."));
				//重编码查询
				string strsql = @"select  说明 from  基础信息_备注主表 where  组群码 = '" +
					SqlText(this.txtRemark.Text) + "'";
				DBZenberia db = new DBZenberia();
				if(db.ExecuteSelectCommand(strsql, "基础信息_备注主表") >0)
				{
					JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main_down\"].location = \"productionno_main_downEdit.aspx?strOtherNumber=" 
						+ Server.UrlEncode(this.txtRemark.Text) + "\"");
					this.txtRemark.Text = this.txtRemark.Text.Trim() + "." + db.theDataSet.Tables["基础信息_备注主表"].Rows[0][0].ToString();
				
				}
				else
				{
					this.txtRemark.Text = "";
					JSUtil.Alert(this, "备注群码不存在！");
				}
			}
		}

		/// <summary>
		/// Registered on every render so HiddenCommon and HiddenChange post back for Page_Load to
		/// read through Request.
		/// </summary>
		private void productionno_main_topEdit_PreRender(object sender, System.EventArgs e)
		{			
			RegisterHiddenField("HiddenCommon", "");
			RegisterHiddenField("HiddenChange", "");
		}
	}
}
