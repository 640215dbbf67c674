/*
 * Shows the header of an existing TFO transfer document for editing, loaded on the first request
 * from the strNumber query value. The date and depot boxes use the double-click dialog round trip:
 * the kind goes into ViewState["KindCommon"] when a dialog opens, and the result comes back on a
 * later request from Session["Date"] or Session["thingNumber"]. Depot changes are accepted only
 * for depots the session user is responsible for. When Session["Event"] is "EditSave", EditSave
 * checks the fields and stores them in Session["strMatter"], then submits the lower frame's form.
 * On failure it sets "EditSaveMiss" and submits the top frame's form instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Adjust
{
	public class removecreate_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtInDepot;
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid redirects to the login page, and Response.End stops the
			// request there.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (!Page.IsPostBack)
			{
				// Only the date and the two depot boxes get double-click hooks here. The number
				// and prefix have none.
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtOutDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调出仓库');");
				txtInDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调入仓库');");
				if(Session["uid"]==null || Session["uid"].ToString()=="")
				{
					Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
					Response.End();
				}
				if(!Page.IsPostBack)
				{
					// With no strNumber, or an empty one, the boxes are left as the markup defines
					// them.
					if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
					{
						Control_Init(Request.QueryString["strNumber"]);
					}
				}
			}
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
					// ViewState["KindCommon"] was set when the dialog was opened; the test above
					// skips a value left without it.
					switch(this.ViewState["KindCommon"].ToString())
				{
					// Each case clears the kind and its session key after use, so a return is
					// applied only once. The depot cases rerun the change handler so the picked
					// code is checked and expanded to code.name.
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "调出仓库":
						txtOutDepot.Text=((string[])Session["thingNumber"])[0];
						txtOutDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "调入仓库":
						txtInDepot.Text=((string[])Session["thingNumber"])[0];
						txtInDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)  
			{
				// Only the date and depot kinds open a dialog here. Any other HiddenCommon value,
				// including "前缀", does nothing.
				switch(Request["HiddenCommon"])
				{
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"removecreate_main_topEdit");
						this.ViewState["KindCommon"]="初期日期";
						break;
					case "调出仓库":
					case "调入仓库":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"removecreate_main_topEdit");
						break;
				}
			}
			// Blanks the hidden field in the browser, so a kind that has been handled is not
			// posted again.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			// Only "EditSave" is handled. Success submits the lower frame's edit form. Failure
			// marks the event "EditSaveMiss" and submits the top frame's form.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						if(EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].removecreate_main_downEdit");
						}
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].removecreate_top");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Reads the header row with business code TFO and the given document number. Subqueries
		/// fetch both depot names, and coalesce turns a missing name into '', so such a depot shows
		/// as "D01.". The date keeps only the text before the first space of its string form. Only
		/// states OP and CL set the state box. With no row found, nothing changes.
		/// </summary>
		private void Control_Init(string strID)
		{
			string strCmdText="Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态,仓储库存_业务主表.调出仓库,调出仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调出仓库 ),''),仓储库存_业务主表.调入仓库,调入仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调入仓库 ),'') from  仓储库存_业务主表 where 业务编号='TFO' and  单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia dbZenberia=new DBZenberia();
			if(dbZenberia.ExecuteSelectCommand(strCmdText,"仓储库存_业务主表")>=1)
			{
				DataTable theTable=dbZenberia.theDataSet.Tables["仓储库存_业务主表"];
				txtNumber.Text=theTable.Rows[0]["单据编号"].ToString();
				txtDate.Text=theTable.Rows[0]["单据日期"].ToString().Split(' ')[0];
				txtOutDepot.Text=theTable.Rows[0]["调出仓库"].ToString()+"."+theTable.Rows[0]["调出仓库名"].ToString();
				txtInDepot.Text=theTable.Rows[0]["调入仓库"].ToString()+"."+theTable.Rows[0]["调入仓库名"].ToString();
				if(theTable.Rows[0]["状态"].ToString()=="OP")
				{
					txtState.Text="OP.未改库存";
				}
				if(theTable.Rows[0]["状态"].ToString()=="CL")
				{
					txtState.Text="CL.已改库存";
				}
			}
		}

		/// <summary>
		/// Returns 0 after storing the fields, or -1 at the first failed check. It runs the same
		/// date and depot checks as the add page, but it does not check the number. The array
		/// layout matches the add page: prefix, number, date, out code, in code, with each depot
		/// cut at its first dot.
		/// </summary>
		private int EditSave()
		{
			if(txtDate.Text=="")				// 检查日期是否输入
			{
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1;
			}
			try									// 检查日期格式是否正确
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			if(txtOutDepot.Text.Trim()=="")
			{
				JSUtil.Alert(this,"调出仓库不允许为空！");
				return -1;
			}
			if(txtInDepot.Text.Trim()=="")
			{
				JSUtil.Alert(this,"调入仓库不允许为空！");
				return -1;
			}
			string[] strMatter=new string[5];
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
			string str=txtOutDepot.Text;
			str=str.IndexOf(".")==-1?str:str.Substring(0,str.IndexOf("."));
			strMatter[3]=str;
			str=txtInDepot.Text;
			str=str.IndexOf(".")==-1?str:str.Substring(0,str.IndexOf("."));
			strMatter[4]=str;
			//将信息保存起来带下页使用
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
			this.txtOutDepot.TextChanged += new System.EventHandler(this.txtOutDepot_TextChanged);
			this.txtInDepot.TextChanged += new System.EventHandler(this.txtInDepot_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.removecreate_main_topEdit_PreRender);

		}
		#endregion

		private void removecreate_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// 用于打开窗体后从窗体传出的值(隐藏)
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		/// <summary>
		/// Quotes are doubled inside the SQL literals. The out code must match a depot whose
		/// responsible person is the first employee linked to the session user, and it must differ
		/// from the in code, compared up to the first dot. A match rewrites the box as code.name
		/// and sets HiddenDepot in frame_main_down. Any failure empties both.
		/// </summary>
		private void txtOutDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=txtInDepot.Text;
			string strSelectCmd;
			string strOutDepot=txtOutDepot.Text;
			if(txtOutDepot.Text!="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf("."));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf("."));
				strSelectCmd="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strOutDepot.Replace("'","''")+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia dbZenberia=new DBZenberia();
				if(dbZenberia.ExecuteSelectCommand(strSelectCmd,"仓储库存_仓库编号")<1)
				{
					txtOutDepot.Text="";
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					JSUtil.Alert(this,"调出仓库编号不存或你无权使！");
				}
				else if(strInDepot==strOutDepot)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					txtOutDepot.Text="";
					JSUtil.Alert(this,"调出仓库编号不能与调入仓库相同用！");
				}
				else
				{
					txtOutDepot.Text=strOutDepot+"."+dbZenberia.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value='"+strOutDepot+"'");
				}
			}
		}

		/// <summary>
		/// Applies the same lookup and comparison to the in depot, clearing the box on failure. It
		/// leaves HiddenDepot untouched.
		/// </summary>
		private void txtInDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=txtInDepot.Text;
			string strSelectCmd;
			string strOutDepot=txtOutDepot.Text;
			if(txtInDepot.Text!="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf("."));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf("."));
				strSelectCmd="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strInDepot.Replace("'","''")+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia dbZenberia=new DBZenberia();

				if(dbZenberia.ExecuteSelectCommand(strSelectCmd,"仓储库存_仓库编号")<1)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"调入仓库编号不存或你无权使用！");
				}
				else if(strInDepot==strOutDepot)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"调出仓库编号不能与调入仓库相同！");
				}
				else
				{
					txtInDepot.Text=strInDepot+"."+dbZenberia.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
				}
			}
		}
	}
}
