/*
 * Edits the expiry date and remark group of one batch-remark row in a framed page, loading the row
 * from 仓储库存_批号备注主表 by the four-part key in strNumber. A double-click on the remark or expiry box
 * posts back a HiddenCommon kind. Page_Load then opens the matching dialog and records the kind in
 * ViewState, and on a later postback it reads the value the dialog left in Session. Saving is
 * driven by purchaseno_top, which sets Session["Event"] to "EditSave". This page then checks the
 * data with CheckFull, and either reports "EditSaveMiss" back to the top frame or puts the edited
 * values in Session and submits the lower edit frame.
 */
using System;

using System.Data;

using System.Data.SqlClient; 

using System.Web.UI;



namespace brametra.inventory.other
{
	/// <summary>
	/// purchaseno_main_topEdit 的摘要说明。
	/// </summary>
	public class purchaseno_main_topEdit : System.Web.UI.Page
	{
		

		#region 声明子控件
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.TextBox txtStockRow;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtStockNumber;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtHaveDate;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtGoods;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtCheckDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtCheckRow;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCheckNumber;
		protected System.Web.UI.WebControls.Label Label1;
		#endregion
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Without a logged-in uid the request is redirected to the login page before any
			// control is read.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath.ToString()+"/PleaseLogin.aspx");
				Response.End();
			} 

			if (! Page.IsPostBack)
			{
				//初始化控件
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
				// The kind names given to the client handler come back as HiddenCommon values, so
				// they must match the switch cases below.
				txtRemark.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('备注')");

				this.txtHaveDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('有效日期')");			
			}

			// Kinds ending in 日期 read their result from Session["Date"] and all others from
			// Session["thingNumber"]. Until that key is set, KindCommon stays in ViewState and is
			// checked again on each postback.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				if (ViewState["KindCommon"] != null)
				{
					switch (ViewState["KindCommon"].ToString())
					{
						case "备注" :
							txtRemark.Text = Session["thingNumber"].ToString();
							// Turns the picked group code into "code.description" and reloads the
							// lower frame. The Session key and the kind are then cleared, so the
							// value is taken only once.
							txtRemark_TextChanged(null,null);
							
							Session["thingNumber"]= null;
							ViewState["KindCommon"] = null;
							break; 
						case "有效日期" :
							txtHaveDate.Text=Session["Date"].ToString();
							ViewState["KindCommon"] = null;
							Session["Date"] = null;
							break;											

					}
				}
			}

			// HiddenCommon is registered empty on every render, so it carries a kind only when
			// client script filled it before this post.
			if (Request["HiddenCommon"] != null)
			{
				switch (Request["HiddenCommon"])
				{
					case "有效日期" :
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchaseno_main_topEdit");
						ViewState["KindCommon"] = "有效日期";
						break; 
					case "备注" :  
						JSUtil.OpenDialog(this,"remark_choose.aspx",280,480,"purchaseno_main_topEdit");
						ViewState["KindCommon"] = "备注";
						break; 
				}
			}

			
			
			// purchaseno_top sets Session["Event"] to "EditSave" before it makes this frame
			// submit.
			if (Session["Event"] != null && Session["Event"].ToString() == "EditSave")
			{
				if (CheckFull() == -1)
				{
					// CheckFull clears Session["Event"] when it fails. Setting it again here lets
					// purchaseno_top show its edit toolbar again when its form is submitted.
					Session["Event"] = "EditSaveMiss";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchaseno_top");
					return;
				}
				else
				{
					Session["strMatter"] =  txtHaveDate.Text;
					// Joins check number, check row, goods code and batch with '①'. The goods box
					// holds "code.name", so only the text before the first '.' is kept; for
					// example "M01.Bolt" gives "M01".
					Session["strOtherMatter"] =  txtCheckNumber.Text + "①" + txtCheckRow.Text + "①" + (txtGoods.Text.IndexOf(".") == -1 ? txtGoods.Text : txtGoods.Text.Substring(0,txtGoods.Text.IndexOf("."))) + "①" + txtGroup.Text;
                    

					// When HiddenChange is "Yes", the values stay in Session but the lower edit
					// frame is not submitted.
					if (Request["HiddenChange"] == null || Request["HiddenChange"] != "Yes")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseno_main_downEdit");
					}
				}
			} 

		}

		/// <summary>
		/// Returns -1 after showing an alert when the expiry date does not parse or is earlier than
		/// the check date, and 0 otherwise. An empty expiry date skips all checks, and an empty
		/// check date skips the comparison.
		/// </summary>
		private int CheckFull()
		{
			
			if ( txtHaveDate.Text.Trim()!="")
			{
				try
				{
					DateTime.Parse(txtHaveDate.Text);
				}
				catch
				{
					Session["Event"] = null;
					JSUtil.Alert(this,"有效日期类型出错！");
					return -1;
				}
				
				DateTime dateRead;
				if (txtCheckDate.Text.Trim()!="")
				{
					try
					{
						dateRead = DateTime.Parse(txtCheckDate.Text);
					}
					catch
					{
						Session["Event"] = null;
						JSUtil.Alert(this,"有效日期类型出错！");
						return -1;
					}

					// Equal dates pass; only a check date later than the expiry date is rejected.
					if (dateRead > DateTime.Parse(txtHaveDate.Text))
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
		/// strID must hold at least four '①'-separated parts: check number, check row, material
		/// code and batch, e.g. "A1①2①M01①B7". Each part has its quotes doubled before it goes into
		/// the SQL literals. If no row matches, the boxes keep their empty values.
		/// </summary>
		private void Control_Init(string strID)
		{
		
			string[] str;
			str = strID.Split('①');
			
			string strSQL;
			strSQL = "Select p.验收单号,p.验收单行号 ,p.物料编号 ,物料名称 = (select 物料名称 from  物料档案_基本档案  where  物料档案_基本档案.物料编号 = p.物料编号 ) ,p.批次编号 ,p.验收日期,p.有效日期,p.供应商编号, 供应商名称 = (select 供应商名称  from  基础信息_供应商档案  where 基础信息_供应商档案.供应商编号 =  p.供应商编号 ),p.采购订单号 ,p.采购订单行号,备注说明 = ( select  说明 from  基础信息_备注主表 where 基础信息_备注主表.组群码 = p.验收单号)  from  仓储库存_批号备注主表  p where  p.编号类型 = 'P'  and  p.验收单号 = '{0}'  and  p.验收单行号 = '{1}'  and  p.物料编号 = '{2}' and  p.批次编号 = '{3}'";
			strSQL = string.Format(strSQL,str[0].Replace("'","''"),str[1].Replace("'","''"),str[2].Replace("'","''"),str[3].Replace("'","''"));

			DBZenberia conn = new DBZenberia();
			if (conn.ExecuteSelectCommand(strSQL,"仓储库存_批号备注主表") > 0)
			{
				DataTable DT = conn.theDataSet.Tables["仓储库存_批号备注主表"];
				txtCheckNumber.Text = DT.Rows[0]["验收单号"].ToString();
				this.txtCheckRow.Text = DT.Rows[0]["验收单行号"].ToString();
				// Keeps only the text before the first space of the stored date, which drops the
				// time part.
				this.txtCheckDate.Text = DT.Rows[0]["验收日期"].ToString().Split(' ')[0];
				this.txtGoods.Text = DT.Rows[0]["物料编号"].ToString().Trim() + "." + DT.Rows[0]["物料名称"].ToString();
				this.txtGroup.Text = DT.Rows[0]["批次编号"].ToString();
				this.txtHaveDate.Text = DT.Rows[0]["有效日期"].ToString().Split(' ')[0];
				this.txtProvider.Text = DT.Rows[0]["供应商编号"].ToString().Trim() + "." + DT.Rows[0]["供应商名称"].ToString();
				this.txtStockNumber.Text = DT.Rows[0]["采购订单号"].ToString()
;
				this.txtStockRow.Text = DT.Rows[0]["采购订单行号"].ToString();
				// The remark box shows "checkNumber.description" only when a remark group whose
				// code is the check number has a non-blank description.
				this.txtRemark.Text = DT.Rows[0]["备注说明"].ToString().Trim()=="" ? "" : DT.Rows[0]["验收单号"].ToString() + "." + DT.Rows[0]["备注说明"].ToString();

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
		/// 设计器支持所需的方法 - 不要使用代码编辑
		/// 器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtRemark.TextChanged += new System.EventHandler(this.txtRemark_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.purchaseno_main_topEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Both hidden fields are registered empty again on every render, so a value posted once
		/// does not carry over to later requests.
		/// </summary>
		private void purchaseno_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon","");
			RegisterHiddenField("HiddenChange","");	
		}

		private void txtRemark_TextChanged(object sender, System.EventArgs e)
		{
			if (txtRemark.Text.Trim() == "")
			{
				return;
			}
			
			// Cuts "code.description" back to the code before the lookup; for example "G01.Note"
			// becomes "G01".
			txtRemark.Text = txtRemark.Text.IndexOf(".") == -1 ? txtRemark.Text : txtRemark.Text.Substring(0,txtRemark.Text.IndexOf("."));

			string strSQL = "select  说明 from  基础信息_备注主表 where  组群码 = '" + txtRemark.Text.Replace("'","''") + "'";
			
			DBZenberia conn = new DBZenberia();

			if (conn.ExecuteSelectCommand(strSQL,"基础信息_备注主表") > 0)
			{
				// A code that is found also reloads the lower frame with strOtherNumber set to
				// that code.
				JSUtil.ExecuteStartup(this ,"parent.frames[\"frame_main_down\"].location = \"purchaseno_main_downEdit.aspx?strOtherNumber=" + this.txtRemark.Text + "\"" );
				txtRemark.Text = txtRemark.Text.Trim() + "." + conn.theDataSet.Tables["基础信息_备注主表"].Rows[0][0].ToString();
				return;
			}
			// An unknown code clears the box, so the code does not stay in it.
			txtRemark.Text = "";
			JSUtil.Alert(this,"备注群码不存在！");
				
		}				


	}
}
