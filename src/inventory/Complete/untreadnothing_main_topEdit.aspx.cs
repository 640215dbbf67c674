/*
 * Edits the header of an existing document in the top frame, loaded by the number in the query
 * string. It uses the same dialog round trip as the add page, but only for the date and department
 * boxes. A HiddenCommon kind opens a dialog and is kept in ViewState, and the dialog's Session
 * value is copied back on a later postback. When Session["Event"] is "EditSave", EditSave checks
 * the date and department, stores the header in Session["strMatter"] and submits the lower frame's
 * edit form; otherwise Event becomes "EditSaveMiss" and the top frame is submitted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadnothing_main_topEdit 的摘要说明。
	/// </summary>
	public class untreadnothing_main_topEdit : System.Web.UI.Page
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
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if( ! Page.IsPostBack)
			{
				// Only the date and department open dialogs; the number and prefix have no
				// double-click handler here.
				this.txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				this.txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('制造部门');");

				if((Request.QueryString["strNumber"]!=null)&&(Request.QueryString["strNumber"]!=""))
				{
					// Without a number in the query string, the fields stay empty.
					Control_Init(Request.QueryString["strNumber"]);
				}
			}

			//对话框返回控制
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// ViewState["KindCommon"] was set when the dialog was opened; the test above
				// skips a value left without it.
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "初期日期":
						this.txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "制造部门":
						this.txtManufacturer.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"] != null)
			{	
				switch(Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "untreadnothing_main_topEdit");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					case "制造部门":
						JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "untreadnothing_main_topEdit");
						this.ViewState["KindCommon"]="制造部门";
						break;
				}
			}
			
            // Clears HiddenCommon in the browser so the kind is not posted again.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");

			//框架事件
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave": 
						// EditSave returns 0 only when the date and department pass.
						if(EditSave() == 0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadnothing_main_downEdit");
						}
						else
						{
							Session["Event"] = "EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadnothing_top");
						}
						break;
					default:
						break;
				}
			}			
		}
		private void Control_Init(string strID)
		{
			// The left join lets a header whose department code has no row still load, with an
			// empty name.
			string strSql="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 "
				+"from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7102' and  单据编号='"+strID.Replace("'","''")+"'";

			DBZenberia DataBehind = new DBZenberia();
			if(DataBehind.ExecuteSelectCommand(strSql,"仓储库存_业务主表")<1)
			{
				// With no matching header, every field stays as rendered.
				return;
			}
			System.Data.DataTable DT=DataBehind.theDataSet.Tables["仓储库存_业务主表"];
			
			this.txtNumber.Text=DT.Rows[0]["单据编号"].ToString();
			// Keeps the text before the first space, dropping a time part from the date's string
			// form.
			this.txtDate.Text=DT.Rows[0]["单据日期"].ToString().Split(' ')[0];
			// Builds "code.name", the same form the department check appends; with no department
			// row it ends in ".".
			this.txtManufacturer.Text=DT.Rows[0]["业务单位"].ToString()+"."+DT.Rows[0]["部门名称"].ToString();

			// Statuses other than OP and CL leave txtState unchanged.
			if(DT.Rows[0]["状态"].ToString()=="OP")
			{
				this.txtState.Text="OP.未改库存";
			}

			if(DT.Rows[0]["状态"].ToString()=="CL")
			{
				this.txtState.Text="CL.已改库存";
			}
		}

		/// <summary>
		/// Unlike AddSave, the number is not checked; strMatter has the same four slots, with slot
		/// 0 taken from txtPrefix as it stands.
		/// </summary>
		private int EditSave()
		{
			//验证单据日期
			if(this.txtDate.Text == "")
			{
                JSUtil.Alert(this, "退制日期不能为空，请填写！");
				return -1;
			}
			
			try
			{
				Convert.ToDateTime(this.txtDate.Text);
			}
			catch
			{
                JSUtil.Alert(this, "你输入的退制日期类型出错，请重新输入！");
				return -1;
			}
			
			//验证制造部门
			this.txtManufacturer_TextChanged(null,null);
			if(this.txtManufacturer.Text == "")
			{
                JSUtil.Alert(this, "制造部门不能为空，请输入！");
				return -1;
			}
			
			//存储修改单据头信息到session中
			string[] strMatter = new string[4];
			strMatter[0] = txtPrefix.Text;
			strMatter[1] = txtNumber.Text;
			strMatter[2] = this.txtDate.Text;
			// Stores only the code before the first ".".
			strMatter[3] = (this.txtManufacturer.Text.IndexOf(".")==-1) ? this.txtManufacturer.Text : this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."));
			Session["strMatter"] = strMatter;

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
			this.txtManufacturer.TextChanged += new System.EventHandler(this.txtManufacturer_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.untreadnothing_main_topEdit_PreRender);

		}
		#endregion

		#region 文本框事件

		private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtManufacturer.Text != "")
			{
				// Looks up the name by the code before the first "."; an unknown code clears the
				// box.
				string	strPreSQL = "select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='"
					+((this.txtManufacturer.Text.IndexOf(".")==-1)?this.txtManufacturer.Text:this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."))).Replace("'","''")+"'";

				DBZenberia DataBehind=new DBZenberia();
				if(DataBehind.ExecuteSelectCommand(strPreSQL,"基础信息_部门编号") < 1)
				{
                    JSUtil.Alert(this, "你输入的部门编号不存在，请重新输入！");
					this.txtManufacturer.Text="";
					return;
				}

				if(this.txtManufacturer.Text.IndexOf(".")==-1)
					this.txtManufacturer.Text = this.txtManufacturer.Text+"."+DataBehind.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString();
			}
		}
		#endregion

		private void untreadnothing_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the posted value on each render.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
